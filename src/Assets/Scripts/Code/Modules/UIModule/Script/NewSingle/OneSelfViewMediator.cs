/*
 * Mediator bound to an OneSelfView cast from its view component. It relays countdown text and
 * slider values to the view unchanged, and is called by the commands OneSelfView registers while
 * open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ZallaVexFramework.Log;
using ZallaVexFramework.Base;

public class OneSelfViewMediator : Mediator
{
    private OneSelfView m_OneSelfView;

    public OneSelfViewMediator(string mediatorName, object viewComponent = null)
        : base(mediatorName, viewComponent)
    {
        m_OneSelfView = (OneSelfView)viewComponent;
    }

    /// <summary>
    /// 改变时间
    /// </summary>
    /// <param name="value"></param>
    public void ChangeGameCutDown(string value)
    {
        m_OneSelfView.ChangeGameCutDown(value);
    }
    /// <summary>
    /// 改变滑动条数值
    /// </summary>
    /// <param name="value"></param>
    public void ChangeSliderValue(float value)
    {
        m_OneSelfView.ChangeSliderValue(value);
    }
}
