/*
 * End-of-round win view showing rank and points gained, with Close and Continue buttons. While it
 * is open, its mediator and two commands are registered, so notifications under CHANGEPLAYERRANK
 * and CHANGEPLAYEREXP update the texts. OnClose removes them. Close returns to the main view and
 * Continue restarts battle mode. In both cases the ranking is reset and this window and the HUD
 * are closed first. The fail view subclasses it and supplies its own mediator through
 * CreateMediator.
 */
using BlackHole.Battle;
using BlackHole.Managers;
using ZallaVexFramework.Base;
using UnityEngine.UI;

public class BattleWinEndView : UIWindowBase
{
    public const string CHANGEPLAYERRANK = "CHANGEPLAYERRANK";
    public const string CHANGEPLAYEREXP = "CHANGEPLAYEREXP";

    public Text Rank;
    public Text Card;
    public Button Close_Button;
    public Button Continue_Button;
    protected BattleWinEndViewMediator m_BattleWinEndViewMediator;

    public class ChangePlayerRankCommand : SimpleCommand
    {
        public override void Execute(INotification Notification)
        {
            // The mediator may be the fail view's, since both register under this name. The cast
            // to the base type works for either.
            BattleWinEndViewMediator mediator = (BattleWinEndViewMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(typeof(BattleWinEndViewMediator).Name);
            mediator.ChangePlayerRank((int)Notification.Body);
        }
    }

    public class ChangePlayerExpCommand : SimpleCommand
    {
        public override void Execute(INotification Notification)
        {
            BattleWinEndViewMediator mediator = (BattleWinEndViewMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(typeof(BattleWinEndViewMediator).Name);
            mediator.ChangePlayerExp((int)Notification.Body);
        }
    }

    // The fail view is this view with the name of who swallowed you; both answer under one mediator name.
    protected virtual BattleWinEndViewMediator CreateMediator()
    {
        return new BattleWinEndViewMediator(typeof(BattleWinEndViewMediator).Name, this);
    }

    public override void OnInit()
    {
        // Created through the virtual method, so the fail view gets its extended mediator while
        // the widget lookups stay shared.
        m_BattleWinEndViewMediator = CreateMediator();
        Rank = transform.Find("Rank").GetComponent<Text>();
        Card = transform.Find("Card").GetComponent<Text>();
        Close_Button = transform.Find("Close_Button").GetComponent<Button>();
        Continue_Button = transform.Find("Continue_Button").GetComponent<Button>();
    }

    public override void OnOpen()
    {
        GarvedexGameKernel.Get<AppFacade>().RegisterMediator(m_BattleWinEndViewMediator);
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(CHANGEPLAYERRANK, () => { return new ChangePlayerRankCommand(); });
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(CHANGEPLAYEREXP, () => { return new ChangePlayerExpCommand(); });
        Close_Button.onClick.AddListener(CloseBtnEvent);
        Continue_Button.onClick.AddListener(ReturnBtnEvent);
    }

    public void ChangePlayerRank(int value)
    {
        // Fills the "rank N" text, for example 3 gives "第3名".
        Rank.text = string.Format("第{0}名", value);
    }

    public void ChangePlayerExp(int value)
    {
        // Fills the points-gained text, for example 20 gives "积分  +20".
        Card.text = string.Format("积分  +{0}", value);
    }

    private void CloseBtnEvent()
    {
        BattleRankData.ResetRankData();
        // Closed by runtime type name, so the fail view closes itself rather than the win view.
        UIManager.Instance.CloseUIWindow(GetType().Name);
        UIManager.Instance.CloseUIWindow<BattlePlayView>();
        SceneChangeManager.Instance.BackToMainView(null);
    }

    private void ReturnBtnEvent()
    {
        // Continue resets the ranking, closes both windows, then restarts the game state and
        // reloads the battle scene.
        BattleRankData.ResetRankData();
        UIManager.Instance.CloseUIWindow(GetType().Name);
        UIManager.Instance.CloseUIWindow<BattlePlayView>();
        GameController.Instance.OnRestartGame();
        SceneChangeManager.Instance.ReloadLevel(SceneType.Battle);
    }

    public override void OnClose()
    {
        // Removes whichever mediator was registered under the shared name.
        GarvedexGameKernel.Get<AppFacade>().RemoveMediator(typeof(BattleWinEndViewMediator).Name);
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(CHANGEPLAYERRANK);
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(CHANGEPLAYEREXP);
        Close_Button.onClick.RemoveAllListeners();
        Continue_Button.onClick.RemoveAllListeners();
    }
}
