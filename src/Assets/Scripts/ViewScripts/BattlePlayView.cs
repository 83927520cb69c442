/*
 * In-round battle HUD that shows kills and remaining holes, with a stop button that pauses. OnInit
 * builds the mediator and finds the widgets, so it must run before OnOpen. While the window is
 * open, its mediator and two commands are registered, so notifications sent under CHANGEPLAYERKILL
 * and CHANGELASTHOLE reach the labels through the mediator. OnClose removes them again. The stop
 * button opens StopView and gives it three actions: main menu, continue and restart.
 */
using BlackHole.Battle;
using BlackHole.Managers;
using ZallaVexFramework.Base;
using ZallaVexFramework.Log;
using welvabex;
using UnityEngine.UI;

public class BattlePlayView : UIWindowBase
{
    public const string CHANGEPLAYERKILL = "CHANGEPLAYERKILL";
    public const string CHANGELASTHOLE = "CHANGELASTHOLE";

    public Button Stop;
    public Text kill;
    public Text last;
    BattlePlayViewMediator m_BattlePlayViewMediator;

    public class ChangePlayerKillCommand : SimpleCommand
    {
        public override void Execute(INotification Notification)
        {
            // The notification body must be a boxed int, or the cast throws.
            BattlePlayViewMediator mediator = (BattlePlayViewMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(typeof(BattlePlayViewMediator).Name);
            mediator.ChangePlayerKill((int)Notification.Body);
        }
    }

    public class ChangeLastHoleCommand : SimpleCommand
    {
        public override void Execute(INotification Notification)
        {
            BattlePlayViewMediator mediator = (BattlePlayViewMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(typeof(BattlePlayViewMediator).Name);
            mediator.ChangeLastHole((int)Notification.Body);
        }
    }

    public override void OnInit()
    {
        m_BattlePlayViewMediator = new BattlePlayViewMediator(typeof(BattlePlayViewMediator).Name, this);
        Stop = transform.Find("Stop").GetComponent<Button>();
        kill = transform.Find("Eat/kill").GetComponent<Text>();
        last = transform.Find("Last/last").GetComponent<Text>();
    }

    public override void OnOpen()
    {
        // The labels are filled from the current ranking before the commands are registered, so
        // the counts are right from the first frame.
        ChangePlayerKill(BattleRankData.GetPlayerKill());
        ChangeLastHole(BattleRankData.GetPlayerCount());
        GarvedexGameKernel.Get<AppFacade>().RegisterMediator(m_BattlePlayViewMediator);
        // The factory builds a new command object for each notification.
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(CHANGEPLAYERKILL, () => { return new ChangePlayerKillCommand(); });
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(CHANGELASTHOLE, () => { return new ChangeLastHoleCommand(); });
        // The listener is added on every open and cleared in OnClose, so reopening doesn't stack
        // extra handlers.
        Stop.onClick.AddListener(StopBtnEvent);
    }

    public void ChangePlayerKill(int value)
    {
        kill.text = string.Format("吞噬{0}个对手", value);
    }

    public void ChangeLastHole(int value)
    {
        last.text = string.Format("剩余{0}个黑洞", value);
    }

    private void StopBtnEvent()
    {
        // The ad result only decides whether an analytics event is logged. The pause window below
        // opens without waiting for it.
        OpenAdResultCallback callback = (bool isSuccess) =>
        {
            if (isSuccess)
            {
                LyAnalytics.eventNum("ad_seek_pause");
            }
        };
        LyAds.openAd("pause", callback);

        UIManager.Instance.OpenUIWindow<StopView>();
        // The StopView mediator is fetched right after the window opens, and the three actions are
        // set on it in this order: main menu, continue, restart.
        StopViewMediator mediator = (StopViewMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(typeof(StopViewMediator).Name);
        mediator.SetEvent(() =>
        {
            this.Log("mainEvent");
            // The ranking is reset before leaving, so the next round starts empty.
            BattleRankData.ResetRankData();
            SceneChangeManager.Instance.BackToMainView(null);
            UIManager.Instance.CloseUIWindow<StopView>();
            UIManager.Instance.CloseUIWindow<BattlePlayView>();
        }, () =>
        {
            this.Log("continueEvent");
            // Continuing only closes the pause window; the HUD and the round stay as they are.
            UIManager.Instance.CloseUIWindow<StopView>();
        }, () =>
        {
            this.Log("returnEvent");
            BattleRankData.ResetRankData();
            // Restart reloads the battle scene, restarts the game state and then closes both
            // windows.
            SceneChangeManager.Instance.ReloadLevel(SceneType.Battle);
            GameController.Instance.OnRestartGame();
            UIManager.Instance.CloseUIWindow<StopView>();
            UIManager.Instance.CloseUIWindow<BattlePlayView>();
        });
    }

    public override void OnClose()
    {
        GarvedexGameKernel.Get<AppFacade>().RemoveMediator(typeof(BattlePlayViewMediator).Name);
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(CHANGEPLAYERKILL);
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(CHANGELASTHOLE);
        // Clears every listener on the stop button, not just the one OnOpen added.
        Stop.onClick.RemoveAllListeners();
    }
}
