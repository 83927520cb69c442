/*
 * Mediator that casts its view component to StopView and forwards the three pause-menu button
 * actions to the view's SetEvent.
 */
using UnityEngine;

public class StopViewMediator : Mediator
{
    private StopView m_StopView;
    public StopViewMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
    {
        m_StopView = (StopView)viewComponent;
    }

    public void SetEvent(UnityEngine.Events.UnityAction mainEvent, UnityEngine.Events.UnityAction continueEvent, UnityEngine.Events.UnityAction replayEvent)
    {
        m_StopView.SetEvent(mainEvent, continueEvent, replayEvent);
    }
}
