/*
 * Window with a countdown number and a tip naming who swallowed the player. OnOpen registers its
 * mediator and two commands: CHANGETIME carries a boxed int for the countdown and CHANGENAME a
 * string for the name, each routed through the mediator back into this view. OnClose removes all
 * three.
 */
using ZallaVexFramework.Base;
using UnityEngine;
using UnityEngine.UI;

public class ResumeView : UIWindowBase
{
    public const string CHANGETIME = "CHANGETIME";
    public const string CHANGENAME = "CHANGENAME";//被谁吞了

    public Text time;
    public Text tip;
    private ResumeViewMediator m_ResumeViewMediator;

    public class ChangeCutDownCommand : SimpleCommand
    {
        public override void Execute(INotification Notification)
        {
            ResumeViewMediator mediator = (ResumeViewMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(typeof(ResumeViewMediator).Name);
            // Needs a boxed int body; a float or long body fails this cast.
            mediator.ChangeCutDown((int)Notification.Body);
        }
    }
    public class ChangeNameCommand : SimpleCommand
    {
        public override void Execute(INotification Notification)
        {
            ResumeViewMediator mediator = (ResumeViewMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(typeof(ResumeViewMediator).Name);
            mediator.EatNameChange((string)Notification.Body);
        }
    }
    public override void OnInit()
    {
        m_ResumeViewMediator = new ResumeViewMediator(typeof(ResumeViewMediator).Name, this);
        time = transform.Find("time").GetComponent<Text>();
        tip = transform.Find("tip").GetComponent<Text>();
    }

    public override void OnOpen()
    {
        GarvedexGameKernel.Get<AppFacade>().RegisterMediator(m_ResumeViewMediator);
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(CHANGETIME, () =>
        {
            return new ChangeCutDownCommand();
        });
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(CHANGENAME, () =>
        {
            return new ChangeNameCommand();
        });
    }

    /// <summary>
    /// 改变倒计时
    /// </summary>
    /// <param name="value"></param>
    public void ChangeCutDown(int value)
    {
        // Appending an empty string turns the int into text: 3 shows "3".
        time.text = value + string.Empty;
    }

    /// <summary>
    /// 改变提示
    /// </summary>
    /// <param name="value"></param>
    public void EatNameChange(string value)
    {
        // The name is wrapped in a Unity rich-text color tag, so only the name is coloured. The
        // text around it stays in the Text component's own colour.
        tip.text = "被<color=#fada32>" + value + "</color>吞了o(╥﹏╥)o";
    }

    public override void OnClose()
    {
        GarvedexGameKernel.Get<AppFacade>().RemoveMediator(typeof(ResumeViewMediator).Name);
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(CHANGETIME);
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(CHANGENAME);
    }

}
