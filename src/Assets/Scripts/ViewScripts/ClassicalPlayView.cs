/*
 * In-game classic-mode HUD showing the countdown, the number of opponents eaten, a five-slot
 * leaderboard plus the player's own slot, and a pause button. OnOpen registers its mediator and
 * three commands keyed by the string constants; each command fetches the mediator by type name,
 * casts the notification body and calls the matching view method. OnClose removes the mediator and
 * the commands again.
 */
using BlackHole;
using BlackHole.Managers;
using ZallaVexFramework.Base;
using ZallaVexFramework.Log;
using welvabex;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClassicalPlayView : UIWindowBase
{
    public const string CHANGRGAMECUTDOWN = "CHANGRGAMECUTDOWN";
    public const string CHANGRANKINFO = "CHANGRANKINFO";
    public const string CHANGEATOTHER = "CHANGEATOTHER";

    // GameLayout
    public Button Stop;
    public Text kill;
    public GameObject First;
    public GameObject Second;
    public GameObject Thirs;
    public GameObject Four;
    public GameObject Five;
    public GameObject my;
    public Text Time;
    public SetTimeInfo m_SetTimeInfo;
    /// <summary>
    /// Top-five slots in rank order, filled from the first five entries of a rank list;
    /// m_SetTimeInfo is the separate slot for the player's own entry.
    /// </summary>
    public List<SetTimeInfo> PlayerRankDataList = new List<SetTimeInfo>();
    ClassicalPlayViewMediator m_ClassicalPlayViewMediator;
    public override void OnInit()
    {
        m_ClassicalPlayViewMediator = new ClassicalPlayViewMediator(typeof(ClassicalPlayViewMediator).Name, this);
        Stop = transform.Find("Stop").GetComponent<Button>();
        kill = transform.Find("Eat/kill").GetComponent<Text>();
        First = transform.Find("ViewList/First").gameObject;
        Second = transform.Find("ViewList/Second").gameObject;
        Thirs = transform.Find("ViewList/Thirs").gameObject;
        Four = transform.Find("ViewList/Four").gameObject;
        Five = transform.Find("ViewList/Five").gameObject;
        my = transform.Find("ViewList/my").gameObject;
        Time = transform.Find("timeCase/Time").GetComponent<Text>();

        // The order of these Add calls decides which list index fills which slot, so it must
        // follow the First to Five layout.
        PlayerRankDataList.Add(First.GetComponent<SetTimeInfo>());
        PlayerRankDataList.Add(Second.GetComponent<SetTimeInfo>());
        PlayerRankDataList.Add(Thirs.GetComponent<SetTimeInfo>());
        PlayerRankDataList.Add(Four.GetComponent<SetTimeInfo>());
        PlayerRankDataList.Add(Five.GetComponent<SetTimeInfo>());
        m_SetTimeInfo = my.GetComponent<SetTimeInfo>();

    }

    public override void OnOpen()
    {
		// Resets the counter text to zero on every open, before any command can update it.
		ChangEatOther(0);
        GarvedexGameKernel.Get<AppFacade>().RegisterMediator(m_ClassicalPlayViewMediator);
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(CHANGRGAMECUTDOWN, () => { return new ChangeGameCutDownCommand(); });
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(CHANGRANKINFO, () => { return new SetRankInfoCommand(); });
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(CHANGEATOTHER, () => { return new ChangeEatOtherCommand(); });

        Stop.onClick.AddListener(StopBtnEvent);


    }


    public class ChangeGameCutDownCommand : SimpleCommand
    {

        /// <summary>
        /// The body must be a string; it is written straight into the Time text.
        /// </summary>
        public override void Execute(INotification Notification)
        {
                     
            ClassicalPlayViewMediator mediator = (ClassicalPlayViewMediator)(GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(typeof(ClassicalPlayViewMediator).Name));
            mediator.ChangGameCutDown((string)(Notification.Body));


        }
    }
    public class SetRankInfoCommand : SimpleCommand
    {

        /// <summary>
        /// The body must be a List of PlayerRankData; any other type makes the cast throw.
        /// </summary>
        public override void Execute(INotification Notification)
        {

            ClassicalPlayViewMediator mediator = (ClassicalPlayViewMediator)(GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(typeof(ClassicalPlayViewMediator).Name));
            mediator.ChangRankInfo((List<PlayerRankData>)(Notification.Body));


        }
    }

    public class ChangeEatOtherCommand : SimpleCommand
    {

        /// <summary>
        /// The body must be an EntryptInt, which the mediator converts to int for display.
        /// </summary>
        public override void Execute(INotification Notification)
        {

            ClassicalPlayViewMediator mediator = (ClassicalPlayViewMediator)(GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(typeof(ClassicalPlayViewMediator).Name));
            mediator.ChangEatOther((EntryptInt)(Notification.Body));


        }
    }
    public void ChangGameCutDown(string value)
    {
        Time.text = value;
    }

    public void SetRankInfo(List<PlayerRankData> value)
	{
        // Needs at least six entries: indices 0 to 4 fill the top slots and index 5 is the
        // player's own; a list of 5 changes nothing, and with 8 entries indices 6 and 7 are
        // ignored.
        if (value==null|| value.Count<6)
		{
            return;

		}
        for (int i=0;i<5;i++)
		{

            PlayerRankDataList[i].SetInfo(value[i]);
		}
        m_SetTimeInfo.SetMyInfo(value[5]);


    }


    public void ChangEatOther(int value)
	{

        // Inserts the count into a fixed label meaning "devoured {0} opponents"; a value of 3 puts
        // the digit 3 in place of {0}.
        kill.text = string.Format("吞噬{0}个对手", value);
    }

    private void StopBtnEvent()
    {
        // Requests a pause ad; the analytics event is counted only when the ad callback reports
        // success.
        OpenAdResultCallback callback = (bool isSuccess) => {
            if (isSuccess)
            {
                LyAnalytics.eventNum("ad_classic_pause");
            }
        };
        LyAds.openAd("pause",callback);

        UIManager.Instance.OpenUIWindow<StopView>();
        // StopViewMediator is retrieved right after opening StopView, so it must already be
        // registered by then for SetEvent to be reached.
        StopViewMediator mediator = (StopViewMediator)(GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(typeof(StopViewMediator).Name));
        // Three callbacks are passed in order: back to the main view, continue (only closes the
        // pause window), and restart the classic level.
        mediator.SetEvent(() => {
            this.Log("mainEvent");
            SceneChangeManager.Instance.BackToMainView(null);
            UIManager.Instance.CloseUIWindow<StopView>();
            UIManager.Instance.CloseUIWindow<ClassicalPlayView>();


        }, () => {
            this.Log("continueEvent");
            UIManager.Instance.CloseUIWindow<StopView>();
            
        }, () => {
            this.Log("returnEvent");
            SceneChangeManager.Instance.ReloadLevel(SceneType.Classic);
            GameController.Instance.OnRestartGame();
            UIManager.Instance.CloseUIWindow<StopView>();
            UIManager.Instance.CloseUIWindow<ClassicalPlayView>();

        });
    }

    public override void OnClose()
    {
        GarvedexGameKernel.Get<AppFacade>().RemoveMediator(typeof(ClassicalPlayViewMediator).Name);
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(CHANGRGAMECUTDOWN);
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(CHANGRANKINFO);
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(CHANGEATOTHER);
        Stop.onClick.RemoveAllListeners();


    }





}
