/*
 * Loading window that shows a progress value in a slider and as a percentage. While open, it
 * registers its mediator and maps LOADING_PROGRESS to a command that finds that mediator by type
 * name and sends the float body back into this view. OnClose removes both, so progress
 * notifications reach the view only between OnOpen and OnClose.
 */
using ZallaVexFramework.Base;
using UnityEngine;
using UnityEngine.UI;

public class LoadingNewView : UIWindowBase
{
    public const string LOADING_PROGRESS = "LOADINGP_ROGRESS";

    public Text persent_Text;
    public Slider LoadingProgress;

    private LoadingNewViewMediator m_LoadingNewViewMediator;

    public class ChangLoadingProgrssCommand : SimpleCommand
    {
        public override void Execute(INotification Notification)
        {
            LoadingNewViewMediator mediator = (LoadingNewViewMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(typeof(LoadingNewViewMediator).Name);
            // The notification body must be a boxed float; a boxed int or double fails this cast.
            mediator.ChangeLoadingProgress((float)Notification.Body);
        }
    }

    public override void OnInit()
    {
        m_LoadingNewViewMediator = new LoadingNewViewMediator(typeof(LoadingNewViewMediator).Name, this);
        persent_Text = transform.Find("persent_Text").GetComponent<Text>();
        LoadingProgress = transform.Find("LoadingSlider_Slider").GetComponent<Slider>();
    }

    public override void OnOpen()
    {
        ChangeLoadingProgress(0);
        GarvedexGameKernel.Get<AppFacade>().RegisterMediator(m_LoadingNewViewMediator);
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(LoadingNewView.LOADING_PROGRESS, () =>
        {
            return new ChangLoadingProgrssCommand();
        });
    }

    public override void OnClose()
    {
        GarvedexGameKernel.Get<AppFacade>().RemoveMediator(typeof(LoadingNewViewMediator).Name);
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(LOADING_PROGRESS);
    }

    public void ChangeLoadingProgress(float value)
    {
        LoadingProgress.value = value;
        // The value is not rounded: 0.5 shows "50%", and 0.333 shows the float product as it is.
        persent_Text.text = string.Format("{0}%", value * 100);
    }

}
