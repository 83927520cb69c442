/*
 * Mediator that keeps the LoadingNewView given as its view component and passes each progress
 * value straight to it. It is reached through the command that the view registers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LoadingNewViewMediator : Mediator
{
    private LoadingNewView m_LoadingNewView;

    public LoadingNewViewMediator(string mediatorName, object viewComponent = null)
        : base(mediatorName, viewComponent)
    {
        m_LoadingNewView = (LoadingNewView)viewComponent;
    }

    public void ChangeLoadingProgress(float value)
    {
        m_LoadingNewView.ChangeLoadingProgress(value);
    }
}
