/*
 * Pause menu window: opening it registers its mediator and pauses the game through GameController,
 * and closing it resumes the game, removes the mediator and clears the three button listeners.
 * Callers attach the main, continue and replay actions through SetEvent after each open, because
 * OnClose drops them.
 */
using UnityEngine;
using UnityEngine.UI;
using ZallaVexFramework;
using BlackHole.Global;
using ZallaVexFramework.Base;

public class StopView : UIWindowBase
{
    public Button MainBtn;
    public Button ContinueBtn;
    public Button ReplayBtn;

    StopViewMediator m_StopViewMediator;
    public override void OnInit()
    {
        m_StopViewMediator = new StopViewMediator(nameof(StopViewMediator), this);
        MainBtn = transform.Find("bg/MainBtn").GetComponent<Button>();
        ContinueBtn = transform.Find("bg/ContinueBtn").GetComponent<Button>();
        ReplayBtn = transform.Find("bg/ReplayBtn").GetComponent<Button>();
    }

    public override void OnOpen()
    {
        GarvedexGameKernel.Get<AppFacade>().RegisterMediator(m_StopViewMediator);
        BlackHole.Managers.GameController.Instance.OnPauseGame();
    }

    /// <summary>
    /// Listeners add up: calling this twice during one opening makes each button run both actions.
    /// </summary>
    public void SetEvent(UnityEngine.Events.UnityAction mainEvent, UnityEngine.Events.UnityAction continueEvent, UnityEngine.Events.UnityAction replayEvent)
    {
        MainBtn.onClick.AddListener(mainEvent);
        ContinueBtn.onClick.AddListener(continueEvent);
        ReplayBtn.onClick.AddListener(replayEvent);
    }

    public override void OnClose()
    {
        GarvedexGameKernel.Get<AppFacade>().RemoveMediator(nameof(StopViewMediator));
        BlackHole.Managers.GameController.Instance.OnResumeGame();
        MainBtn.onClick.RemoveAllListeners();
        ContinueBtn.onClick.RemoveAllListeners();
        ReplayBtn.onClick.RemoveAllListeners();
    }



}
