/*
 * Countdown window whose label starts at "3" and changes when notifications arrive. On open it
 * registers its mediator and a CUTDOWN command factory; a CUTDOWN notification yields a
 * CutDownComman, which looks up the mediator by name and passes the integer body on to
 * ChangeCutDown. OnClose removes both, so CUTDOWN reaches this label only while the window is
 * open.
 */
using UnityEngine;
using UnityEngine.UI;
using ZallaVexFramework;
using BlackHole.Global;
using DG.Tweening;
using ZallaVexFramework.Base;



public class StartGameView : UIWindowBase
{
    public const string CUTDOWN = "CUTDOWN";
    StartGameViewMediator m_StartGameViewMediator;

    public Text CutDownText;

    public override void OnInit()
    {
        m_StartGameViewMediator = new StartGameViewMediator(nameof(StartGameViewMediator), this);
        CutDownText = transform.Find("CutDown_Text").GetComponent<Text>();
    }

    public override void OnOpen()
    {
        CutDownText.text = "3";
        GarvedexGameKernel.Get<AppFacade>().RegisterMediator(m_StartGameViewMediator);
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(CUTDOWN, () => { return new CutDownComman(); });

    }

    public void ChangeCutDown(int value)
    {
        CutDownText.text = value.ToString();

    }

    public class CutDownComman : SimpleCommand
    {
        public override void Execute(INotification Notification)
        {
            var mediator = (StartGameViewMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(nameof(StartGameViewMediator));

            // The body must be a boxed int, otherwise the unboxing cast throws.
            mediator.ChangCutDown((int)Notification.Body);

        }
    }

    public override void OnClose()
    {

        GarvedexGameKernel.Get<AppFacade>().RemoveMediator(nameof(StartGameViewMediator));
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(CUTDOWN);




    }



}
