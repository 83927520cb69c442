/*
 * Single-player in-game HUD with a countdown text, a progress slider with a percentage, and a
 * pause button. OnOpen registers its mediator and two commands, each finding that mediator by type
 * name and passing the notification body back into this view. OnClose removes these and the button
 * listener, so the window must be open for those notifications to land. The pause button requests
 * an ad, opens StopView and gives it three callbacks: back to main view, continue, or restart the
 * single level.
 */
using BlackHole.Managers;
using ZallaVexFramework.Base;
using ZallaVexFramework.Log;
using welvabex;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OneSelfView : UIWindowBase
{
    public const string CHANGEGAMECUTDOWN = "CHANGEGAMECUTDOWN";
    public const string CHANGESLIDERVALUE = "CHANGESLIDERVALUE";

    public Slider Slider;
    public Text OneSeldValue;
    public Text Time;
    public Button Stop;

    private OneSelfViewMediator m_OneSelfViewMediator;

    public class ChangeGameCutDownCommand : SimpleCommand
    {
        public override void Execute(INotification Notification)
        {
            OneSelfViewMediator mediator = (OneSelfViewMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(typeof(OneSelfViewMediator).Name);
            // The countdown command needs a string body, and the slider command below needs a
            // boxed float; other types fail the cast.
            mediator.ChangeGameCutDown((string)Notification.Body);
        }
    }

    public class ChangeSLiderValueCommand : SimpleCommand
    {
        public override void Execute(INotification Notification)
        {
            OneSelfViewMediator mediator = (OneSelfViewMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(typeof(OneSelfViewMediator).Name);
            mediator.ChangeSliderValue((float)Notification.Body);
        }
    }

    public override void OnInit()
    {
        m_OneSelfViewMediator = new OneSelfViewMediator(typeof(OneSelfViewMediator).Name, this);
        Slider = transform.Find("Slider").GetComponent<Slider>();
        Time = transform.Find("timeCase/Time").GetComponent<Text>();
        Stop = transform.Find("Stop").GetComponent<Button>();
        OneSeldValue = transform.Find("Slider/SliderValue").GetComponent<Text>();
    }

    public override void OnOpen()
    {
        GarvedexGameKernel.Get<AppFacade>().RegisterMediator(m_OneSelfViewMediator);
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(OneSelfView.CHANGEGAMECUTDOWN, () =>
        {
            return new ChangeGameCutDownCommand();
        });
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(OneSelfView.CHANGESLIDERVALUE, () =>
        {
            return new ChangeSLiderValueCommand();
        });
        Stop.onClick.AddListener(StopBtnEvent);
    }

    /// <summary>
    /// 改变时间
    /// </summary>
    /// <param name="value"></param>
    public void ChangeGameCutDown(string value)
    {
        Time.text = value;
    }
    /// <summary>
    /// 改变滑动条数值
    /// </summary>
    /// <param name="value"></param>
    public void ChangeSliderValue(float value)
    {
        Slider.value = value;
        // Always two decimals: 0.4567 becomes "45.67%", and 1 becomes "100.00%".
        OneSeldValue.text = (value * 100).ToString("0.00") + "%";
    }

    void StopBtnEvent()
    {
        // The ad callback only records an analytics event when the ad succeeded. The pause window
        // is opened after the ad request on the same call path, without using the callback's
        // result.
        OpenAdResultCallback adResultCallback = new OpenAdResultCallback(isSuccess =>
        {
            if (isSuccess)
            {
                LyAnalytics.eventNum("ad_person_pause");
            }
        });
        LyAds.openAd("pause", adResultCallback);

        UIManager.Instance.OpenUIWindow<StopView>();
        StopViewMediator mediator = (StopViewMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(typeof(StopViewMediator).Name);

        // SetEvent takes three callbacks in the order main, continue and return, as their log
        // lines name them; continue only closes StopView, so the HUD stays open.
        mediator.SetEvent(() =>
        {
            DebugerExtension.Log(this, "mainEvent");
            SceneChangeManager.Instance.BackToMainView();
            UIManager.Instance.CloseUIWindow<StopView>();
            UIManager.Instance.CloseUIWindow<OneSelfView>();
        }, () =>
        {
            DebugerExtension.Log(this, "continueEvent");
            UIManager.Instance.CloseUIWindow<StopView>();
        }, () =>
        {
            DebugerExtension.Log(this, "returnEvent");
            // Restart path: reload the single-player scene, restart the game, clear round data,
            // then close both windows.
            SceneChangeManager.Instance.ReloadLevel(SceneType.Single);
            GameController.Instance.OnRestartGame();
            DataManager.Instance.ResetRoundData();
            UIManager.Instance.CloseUIWindow<StopView>();
            UIManager.Instance.CloseUIWindow<OneSelfView>();
        });
    }

    public override void OnClose()
    {
        GarvedexGameKernel.Get<AppFacade>().RemoveMediator(typeof(OneSelfViewMediator).Name);
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(OneSelfView.CHANGEGAMECUTDOWN);
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(OneSelfView.CHANGESLIDERVALUE);
        Stop.onClick.RemoveAllListeners();
    }
}
