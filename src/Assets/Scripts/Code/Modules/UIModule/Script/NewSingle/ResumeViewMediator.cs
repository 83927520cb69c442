/*
 * Mediator bound to a ResumeView cast from its view component. It passes countdown numbers and
 * name text unchanged to the view, and is reached by the commands ResumeView registers while open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ResumeViewMediator : Mediator
{
    private ResumeView m_ResumeView;

    public ResumeViewMediator(string mediatorName, object viewComponent = null)
        : base(mediatorName, viewComponent)
    {
        m_ResumeView = (ResumeView)viewComponent;
    }

    /// <summary>
    /// 改变倒计时
    /// </summary>
    /// <param name="value"></param>
    public void ChangeCutDown(int value)
    {
        m_ResumeView.ChangeCutDown(value);
    }

    /// <summary>
    /// 改变提示
    /// </summary>
    /// <param name="value"></param>
    public void EatNameChange(string value)
    {
        m_ResumeView.EatNameChange(value);
    }
}
