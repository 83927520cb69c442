/*
 * Mediator that casts its view component to StartGameView and forwards countdown values from
 * CutDownComman to the view's label.
 */
using UnityEngine;

public class StartGameViewMediator : Mediator
{

    private StartGameView m_StartGameView;
    public StartGameViewMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
    {
        m_StartGameView =  (StartGameView) viewComponent;


    }

    public void ChangCutDown(int value)
    {
        m_StartGameView.ChangeCutDown(value);
    }









}
