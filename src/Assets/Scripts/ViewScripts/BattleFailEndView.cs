/*
 * End-of-round fail view. It reuses the win view's widgets, buttons and commands, and adds a
 * KillName text. While the view is open, that text is set through the CHANGEKILLNAME command.
 */
using ZallaVexFramework.Base;
using UnityEngine.UI;

public class BattleFailEndView : BattleWinEndView
{
    public const string CHANGEKILLNAME = "CHANGEKILLNAME";

    public Text KillName;

    public class ChangeKillNameCommand : SimpleCommand
    {
        public override void Execute(INotification Notification)
        {
            // The fail mediator is registered under the win mediator's name, so it is looked up by
            // that name. The cast holds only while the fail view is open.
            BattleFailEndViewMediator mediator = (BattleFailEndViewMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(typeof(BattleWinEndViewMediator).Name);
            mediator.ChangeKillName((string)Notification.Body);
        }
    }

    protected override BattleWinEndViewMediator CreateMediator()
    {
        return new BattleFailEndViewMediator(typeof(BattleWinEndViewMediator).Name, this);
    }

    public override void OnInit()
    {
        base.OnInit();
        // Runs after base.OnInit, which has already created and stored the mediator.
        KillName = transform.Find("KillName").GetComponent<Text>();
    }

    public override void OnOpen()
    {
        base.OnOpen();
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(CHANGEKILLNAME, () => { return new ChangeKillNameCommand(); });
    }

    public void ChangeKillName(string value)
    {
        // A rich-text colour tag marks the swallower's name inside the "swallowed by" message.
        KillName.text = "被<color=#fada32>" + value + "</color>吞了";
    }

    public override void OnClose()
    {
        base.OnClose();
        // Removes only its own command. base.OnClose removes the mediator, the other commands and
        // the button listeners.
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(CHANGEKILLNAME);
    }
}
