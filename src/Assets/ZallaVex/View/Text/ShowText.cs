/*
 * In-game overlay that plays short pop-up effects in response to notifications: level titles,
 * floating score gains, kill records, kill streak titles and skin unlock icons. OnOpen registers
 * the mediator and one command factory per notification name. Each command looks up
 * ShowTextMediator by name, casts the notification body and calls the matching method here through
 * the mediator. Each effect shows a prepared object, runs a DOTween tween and hides the object
 * when the tween completes, and OnClose removes every command and the mediator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZallaVexFramework;
using BlackHole.Global;
using ZallaVexFramework.Base;
using DG.Tweening;
using static StartGameView;
using welvabex;

public class ShowText : UIWindowBase
{
    /// <summary>
    /// 關卡
    /// </summary>
    public const string SHOWHOLELEVELTITLE = "SHOWHOLELEVELTITLE";
    /// <summary>
    /// 新版分數 加分
    /// </summary>
    public const string SHOWADDSCORE = "SHOWADDSCORE";
    /// <summary>
    /// The body is a string that becomes the label inside skillCase.
    /// </summary>
    public const string SHOWKILLRECORD = "SHOWKILLRECORD";
    /// <summary>
    /// 播報 1~6連
    /// </summary>
    public const string SHOWKILLSTREAKTITLE = "SHOWKILLSTREAKTITLE";
    /// <summary>
    /// 解鎖
    /// </summary>
    public const string SHOWSKINUNLOCK = "SHOWSKINUNLOCK";

    /// <summary>
    /// Pool of floating score labels; a label becomes free again once its tween completes and hides
    /// it.
    /// </summary>
    List<GameObject> AddScoreTexts = new List<GameObject>();
    Queue<UnityEngine.Events.UnityAction> ShowTopQueue = new Queue<UnityEngine.Events.UnityAction>();
    ShowTextMediator m_ShowTextMediator;
    public GameObject Text;
    public GameObject bear_icon;
    public GameObject bigeye_icon;
    public GameObject cat_icon;
    public GameObject felix_icon;
    public GameObject frog_icon;
    public GameObject skillCase;
    public GameObject One;
    public GameObject Two;
    public GameObject Three;
    public GameObject Four;
    public GameObject Five;
    public GameObject Six;
    public GameObject super;
    public GameObject deep;
    public GameObject noend;
    public GameObject king;

    /// <summary>
    /// The action currently running from ShowTopQueue; while it is non-null, Update starts no other
    /// queued action.
    /// </summary>
    UnityEngine.Events.UnityAction m_CurExcuteEvent;
    public override void OnInit()
    {
        m_ShowTextMediator = new ShowTextMediator(nameof(ShowTextMediator), this);

    }

    void Update()
    {
        // Starts at most one queued action per frame and only while m_CurExcuteEvent is null, so
        // later actions wait until it is cleared.
        if (m_CurExcuteEvent == null && ShowTopQueue.Count > 0)
        {
            m_CurExcuteEvent = ShowTopQueue.Dequeue();
            m_CurExcuteEvent.Invoke();
        }

    }

    /// <summary>
    /// Each command below retrieves the mediator registered under its class name and casts the body
    /// to the type its method takes; a body of another type throws InvalidCastException.
    /// </summary>
    public class ShowHoleLevelTitleCommand : SimpleCommand
    {
        public override void Execute(INotification Notification)
        {

            var mediator = (ShowTextMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(nameof(ShowTextMediator));
            mediator.ShowHoleLevelTitle((int)Notification.Body);
        }
    }

    public class ShowAddScoreCommand : SimpleCommand
    {
        public override void Execute(INotification Notification)
        {


            var mediator = (ShowTextMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(nameof(ShowTextMediator));



            mediator.ShowAddScore((int)Notification.Body);

        }
    }


    public class ShowKillRecordCommand : SimpleCommand
    {
        public override void Execute(INotification Notification)
        {


            var mediator = (ShowTextMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(nameof(ShowTextMediator));



            mediator.ShowKillRecord((string)Notification.Body);

        }
    }

    public class ShowKillStreakTitleCommand : SimpleCommand
    {
        public override void Execute(INotification Notification)
        {


            var mediator = (ShowTextMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(nameof(ShowTextMediator));



            // The body must be an EntryptInt; it is converted to int only inside
            // ShowKillStreakTitle.
            mediator.ShowKillStreakTitle((EntryptInt)Notification.Body);

        }
    }
    public class ShowSkinUnLockCommand : SimpleCommand
    {
        public override void Execute(INotification Notification)
        {
            var mediator = (ShowTextMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(nameof(ShowTextMediator));
            mediator.ShowSkinUnLock((string)Notification.Body);
        }
    }

    public override void OnOpen()
    {
        // The mediator goes in before the commands, because every command fetches it by name.
        GarvedexGameKernel.Get<AppFacade>().RegisterMediator(m_ShowTextMediator);
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(SHOWHOLELEVELTITLE, () => { return new ShowHoleLevelTitleCommand(); });
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(SHOWADDSCORE, () => { return new ShowAddScoreCommand(); });
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(SHOWKILLRECORD, () => { return new ShowKillRecordCommand(); });
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(SHOWKILLSTREAKTITLE, () => { return new ShowKillStreakTitleCommand(); });
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(SHOWSKINUNLOCK, () => { return new ShowSkinUnLockCommand(); });
    }



    public void ShowHoleLevelTitle(int value)
    {
        GameObject temp = null;
        // Only levels 5 to 8 have a title, for example 6 shows deep; any other value shows
        // nothing.
        switch (value)
        {
            case 5:
                temp = super;
                break;
            case 6:
                temp = deep;
                break;
            case 7:
                temp = noend;
                break;
            case 8:
                temp = king;
                break;
            default:
                break;
        }
        if (temp != null)
        {
            temp.SetActive(true);
            // DOScale to 1 over 0.5 s acts as the display time: an object already at scale 1 just
            // stays visible that long before OnComplete hides it.
            temp.transform.DOScale(1, .5f).OnComplete(() => { temp.SetActive(false); });
        }
    }

    public void ShowAddScore(int value)
    {
        GameObject temp = null;
        // Reuses the first inactive label; only when all are active, as with a second gain within
        // 0.5 s of the first, is a new one made from the Text template and added to the pool.
        if (AddScoreTexts.Count > 0)
        {

            for (int i = 0; i < AddScoreTexts.Count; i++)
            {
                if (!AddScoreTexts[i].activeSelf)
                {

                    temp = AddScoreTexts[i];
                    break;
                }

            }

        }
        if (temp != null)
        {
            temp.SetActive(true);
        }
        else
        {
            temp = UITools.CreateGameObject(Text, gameObject);
            temp.SetActive(true);
            AddScoreTexts.Add(temp);

        }

        Text text = temp.GetComponent<Text>();
        text.text = "+" + value + string.Empty;

        // A reused label keeps the position and scale from its last tween, so both are reset: it
        // starts at local y 200, rises to y 600 over 0.5 s, then hides and returns to the pool.
        temp.transform.localPosition = new Vector3(0, 200, 0);
        temp.transform.localScale = Vector3.one;

        temp.transform.DOLocalMoveY(600, .5F).OnComplete(() => { temp.SetActive(false); });

    }

    public void ShowKillRecord(string value)
    {

        // Looked up by path on every call; skillCase must have a child named Text with a Text
        // component.
        skillCase.transform.Find("Text").GetComponent<Text>().text = value;

        skillCase.gameObject.SetActive(true);
        skillCase.transform.DOScale(1, 2f).OnComplete(() => { skillCase.gameObject.SetActive(false); });

    }

    public void ShowKillStreakTitle(EntryptInt value)
    {
        GameObject temp = null;
        // Streak counts 1 to 6 select One to Six, so 3 shows Three for 0.5 s; counts outside that
        // range show nothing.
        switch ((int)value)
        {
            case 1:
                temp = One;
                break;
            case 2:
                temp = Two;
                break;
            case 3:
                temp = Three;
                break;
            case 4:
                temp = Four;
                break;
            case 5:
                temp = Five;
                break;
            case 6:
                temp = Six;
                break;
            default:
                break;
        }
        if (temp != null)
        {
            temp.SetActive(true);
            temp.transform.DOScale(1, .5f).OnComplete(() => { temp.SetActive(false); });
        }
    }

    public void ShowSkinUnLock(string value)
    {
        GameObject tempGo = null;

        // Keys are the skins' UI icon names, so "big-eye_icon" shows bigeye_icon for 2 s; any
        // other name shows nothing.
        switch (value)
        {
            case "felix_icon":
                tempGo = felix_icon;
                break;
            case "frog_icon":
                tempGo = frog_icon;
                break;

            case "cat_icon":
                tempGo = cat_icon;
                break;
            case "bear_icon":
                tempGo = bear_icon;
                break;
            case "big-eye_icon":
                tempGo = bigeye_icon;
                break;


            default:

                break;
        }
        if (tempGo != null)
        {
            tempGo.SetActive(true);
            tempGo.transform.DOScale(1, 2f).OnComplete(() => { tempGo.SetActive(false); });
        }






    }

    public override void OnClose()
    {

        // Mirrors OnOpen: every name registered there is removed here, so a notification sent
        // after close finds no command.
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(SHOWHOLELEVELTITLE);
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(SHOWADDSCORE);
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(SHOWKILLRECORD);
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(SHOWKILLSTREAKTITLE);
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(SHOWSKINUNLOCK);

        GarvedexGameKernel.Get<AppFacade>().RemoveMediator(nameof(ShowTextMediator));
    }


}
