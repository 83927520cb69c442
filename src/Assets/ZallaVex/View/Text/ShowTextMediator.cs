/*
 * Mediator that casts its view component to ShowText and passes each of the five overlay calls to
 * it unchanged; the commands in ShowText reach the view only through this object, which they find
 * by its class name.
 */
using UnityEngine;

using welvabex;
using ZallaVexFramework.Base;

public class ShowTextMediator : Mediator
{
    private ShowText m_ShowText;
    public ShowTextMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
    {
        m_ShowText = (ShowText)viewComponent;



    }

    public void ShowHoleLevelTitle(int value)
    {
        m_ShowText.ShowHoleLevelTitle(value);
    }

    public void ShowAddScore(int value)
    {
        m_ShowText.ShowAddScore(value);
    }
    public void ShowKillRecord(string value)
    {
        m_ShowText.ShowKillRecord(value);
    }

    public void ShowKillStreakTitle(EntryptInt value)
    {
        m_ShowText.ShowKillStreakTitle(value);
    }

    public void ShowSkinUnLock(string value)
    {
        m_ShowText.ShowSkinUnLock(value);
    }









}
