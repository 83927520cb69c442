using BlackHole.Battle;
using BlackHole.Managers;
using ZallaVexFramework.Base;
using UnityEngine.UI;

public class BattleFailEndView : UIWindowBase
{
    public const string CHANGEPLAYERRANK = "CHANGEPLAYERRANK";
    public const string CHANGEPLAYEREXP = "CHANGEPLAYEREXP";
    public const string CHANGEKILLNAME = "CHANGEKILLNAME";

    public Text Rank;
    public Text Card;
    public Text KillName;
    public Button Close_Button;
    public Button Continue_Button;
    BattleFailEndViewMediator m_BattleFailEndViewMediator;

    public class ChangePlayerRankCommand : SimpleCommand
    {
        public override void Execute(INotification Notification)
        {
            BattleFailEndViewMediator mediator = (BattleFailEndViewMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(typeof(BattleFailEndViewMediator).Name);
            mediator.ChangePlayerRank((int)Notification.Body);
        }
    }

    public class ChangePlayerExpCommand : SimpleCommand
    {
        public override void Execute(INotification Notification)
        {
            BattleFailEndViewMediator mediator = (BattleFailEndViewMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(typeof(BattleFailEndViewMediator).Name);
            mediator.ChangePlayerExp((int)Notification.Body);
        }
    }

    public class ChangeKillNameCommand : SimpleCommand
    {
        public override void Execute(INotification Notification)
        {
            BattleFailEndViewMediator mediator = (BattleFailEndViewMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(typeof(BattleFailEndViewMediator).Name);
            mediator.ChangeKillName((string)Notification.Body);
        }
    }

    public override void OnInit()
    {
        m_BattleFailEndViewMediator = new BattleFailEndViewMediator(typeof(BattleFailEndViewMediator).Name, this);
        Rank = transform.Find("Rank").GetComponent<Text>();
        Card = transform.Find("Card").GetComponent<Text>();
        KillName = transform.Find("KillName").GetComponent<Text>();
        Close_Button = transform.Find("Close_Button").GetComponent<Button>();
        Continue_Button = transform.Find("Continue_Button").GetComponent<Button>();
    }

    public override void OnOpen()
    {
        GarvedexGameKernel.Get<AppFacade>().RegisterMediator(m_BattleFailEndViewMediator);
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(CHANGEPLAYERRANK, () => { return new ChangePlayerRankCommand(); });
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(CHANGEPLAYEREXP, () => { return new ChangePlayerExpCommand(); });
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(CHANGEKILLNAME, () => { return new ChangeKillNameCommand(); });
        Close_Button.onClick.AddListener(CloseBtnEvent);
        Continue_Button.onClick.AddListener(ReturnBtnEvent);
    }

    public void ChangePlayerRank(int value)
    {
        Rank.text = string.Format("第{0}名", value);
    }

    public void ChangePlayerExp(int value)
    {
        Card.text = string.Format("积分  +{0}", value);
    }

    public void ChangeKillName(string value)
    {
        KillName.text = "被<color=#fada32>" + value + "</color>吞了";
    }

    private void CloseBtnEvent()
    {
        BattleRankData.ResetRankData();
        UIManager.Instance.CloseUIWindow<BattleFailEndView>();
        UIManager.Instance.CloseUIWindow<BattlePlayView>();
        SceneChangeManager.Instance.BackToMainView(null);
    }

    private void ReturnBtnEvent()
    {
        BattleRankData.ResetRankData();
        UIManager.Instance.CloseUIWindow<BattleFailEndView>();
        UIManager.Instance.CloseUIWindow<BattlePlayView>();
        GameController.Instance.OnRestartGame();
        SceneChangeManager.Instance.ReloadLevel(SceneType.Battle);
    }

    public override void OnClose()
    {
        GarvedexGameKernel.Get<AppFacade>().RemoveMediator(typeof(BattleFailEndViewMediator).Name);
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(CHANGEPLAYERRANK);
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(CHANGEPLAYEREXP);
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(CHANGEKILLNAME);
        Close_Button.onClick.RemoveAllListeners();
        Continue_Button.onClick.RemoveAllListeners();
    }
}
