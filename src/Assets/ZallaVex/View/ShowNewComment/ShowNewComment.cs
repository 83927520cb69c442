/*
 * Two-button prompt window whose Go and No actions come from the caller through its mediator.
 * Buttons are found in OnInit, the mediator is registered on open and removed on close, and
 * OnClose strips all listeners, so SetEvent must be called again after every open.
 */
using UnityEngine;
using UnityEngine.UI;
using ZallaVexFramework;
using ZallaVexFramework.Base;

public class ShowNewComment : UIWindowBase
{
    public Button Go;
    public Button No;
    

    ShowNewCommentMediator m_ShowNewCommentMediator;
    
    public override void OnInit()
    {
        m_ShowNewCommentMediator = new ShowNewCommentMediator(nameof(ShowNewCommentMediator), this);
        Go = transform.Find("Go").GetComponent<Button>();
        No = transform.Find("No").GetComponent<Button>();
        
    }

    public override void OnOpen()
    {
        GarvedexGameKernel.Get<AppFacade>().RegisterMediator(m_ShowNewCommentMediator);
        Go.interactable = true;
        No.interactable = true;
    }

    public void SetEvent(UnityEngine.Events.UnityAction goEvent, UnityEngine.Events.UnityAction noEvent)
    {
        // Each button runs its callback and then disables itself, so a second press does nothing
        // until OnOpen enables it again.
        Go.onClick.AddListener(() =>
        {
            goEvent.Invoke();
            Go.interactable = false;
        });


        No.onClick.AddListener(() =>
        {
            noEvent.Invoke();

            No.interactable = false;
        });
    }

    public override void OnClose()
    {
        
        GarvedexGameKernel.Get<AppFacade>().RemoveMediator(nameof(ShowNewCommentMediator));
        Go.onClick.RemoveAllListeners();
        No.onClick.RemoveAllListeners();

    }


    
}
