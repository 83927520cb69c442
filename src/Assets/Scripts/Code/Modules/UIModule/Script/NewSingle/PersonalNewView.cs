/*
 * Single-player result window with a points text, a progress slider with a percentage, and three
 * milestone markers lit at 25, 50 and 75 percent. While open, it registers its mediator and two
 * commands that find the mediator by type name and forward the slider or points body into this
 * view. Its buttons either go back to the main view or restart the single level. OnClose removes
 * the mediator, both commands and all button listeners.
 */
using BlackHole.Managers;
using ZallaVexFramework.Base;
using ZallaVexFramework.Log;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PersonalNewView : UIWindowBase
{
    public const string CHANGESLIDER = "CHANGESLIDER";
    public const string CHANGRCARD = "CHANGRCARD";

    public Text Card;
    public Button return_Button;
    public Button allcontinue_Button;
    public Button closeBtn;
    public GameObject show1;
    public GameObject show3;
    public GameObject show2;
    public Slider Progress_Slider;
    public Text Progress_Text;

    /// <summary>
    /// Opaque yellow highlight for markers the progress has reached; SetColor resets unreached
    /// markers to white.
    /// </summary>
    public Color TextColor = new Color(1f, 1f, 0f, 1f);

    private PersonalNewViewMediator m_PersonalNewViewMediator;

    public class ChangeSliderCommand : SimpleCommand
    {
        public override void Execute(INotification Notification)
        {
            PersonalNewViewMediator mediator = (PersonalNewViewMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(typeof(PersonalNewViewMediator).Name);
            // Needs a boxed float body; the points command below needs a boxed int.
            mediator.ChangeSlider((float)Notification.Body);
        }
    }

    public class ChangeCardCommand : SimpleCommand
    {
        public override void Execute(INotification Notification)
        {
            PersonalNewViewMediator mediator = (PersonalNewViewMediator)GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(typeof(PersonalNewViewMediator).Name);
            mediator.ChangeCard((int)Notification.Body);
        }
    }

    public override void OnInit()
    {
        m_PersonalNewViewMediator = new PersonalNewViewMediator(typeof(PersonalNewViewMediator).Name, this);
        Card = transform.Find("Card").GetComponent<Text>();
        return_Button = transform.Find("return_Button").GetComponent<Button>();
        allcontinue_Button = transform.Find("allcontinue_Button").GetComponent<Button>();
        closeBtn = transform.Find("closeBtn").GetComponent<Button>();
        // The fields are assigned out of name order, but show1, show2 and show3 are the 25%, 50%
        // and 75% markers, matching the thresholds in SetColor.
        show1 = transform.Find("25%").gameObject;
        show3 = transform.Find("75%").gameObject;
        show2 = transform.Find("50%").gameObject;
        Progress_Slider = transform.Find("Progress_Slider").GetComponent<Slider>();
        Progress_Text = transform.Find("Progress_Text").GetComponent<Text>();
    }

    public override void OnOpen()
    {
        GarvedexGameKernel.Get<AppFacade>()
            .RegisterMediator(m_PersonalNewViewMediator);
        GarvedexGameKernel.Get<AppFacade>()
            .RegisterCommand(PersonalNewView.CHANGESLIDER,
                () => { return new PersonalNewView.ChangeSliderCommand(); });
        GarvedexGameKernel.Get<AppFacade>()
            .RegisterCommand(PersonalNewView.CHANGRCARD,
                () => { return new PersonalNewView.ChangeCardCommand(); });
        closeBtn.onClick.AddListener(CloseBtn);
        allcontinue_Button.onClick.AddListener(ContinueBtn);
        return_Button.onClick.AddListener(ReturnBtn);
    }

    public void ChangeSlider(float value)
    {
        Progress_Slider.value = value;
        ZallaVexFramework.Log.DebugerExtension.Log(this, "newValue:" + value + "   int newValue:" + (int)(value * 100));
        // The percentage is truncated, not rounded: 0.749 gives 74, shown as "74%", and lights the
        // 25% and 50% markers.
        Progress_Text.text = ((int)(value * 100)) + "%";
        SetColor((int)(value * 100));
    }

    public void ChangeCard(int value)
    {
        // Example: 30 shows "积分  +30".
        Card.text = string.Format("积分  +{0}", value);
    }

    /// <summary>
    /// Close and return both close this window and the HUD, then go back to the main view.
    /// </summary>
    void CloseBtn()
    {
        UIManager.Instance.CloseUIWindow<PersonalNewView>();
        UIManager.Instance.CloseUIWindow<OneSelfView>();
        SceneChangeManager.Instance.BackToMainView();
    }

    /// <summary>
    /// Game and round state are reset first; both windows are then closed and the single-player
    /// scene reloaded.
    /// </summary>
    void ContinueBtn()
    {
        GameController.Instance.OnRestartGame();
        DataManager.Instance.ResetRoundData();
        UIManager.Instance.CloseUIWindow<PersonalNewView>();
        UIManager.Instance.CloseUIWindow<OneSelfView>();
        SceneChangeManager.Instance.ReloadLevel(SceneType.Single);
    }

    void ReturnBtn()
    {
        UIManager.Instance.CloseUIWindow<PersonalNewView>();
        UIManager.Instance.CloseUIWindow<OneSelfView>();
        SceneChangeManager.Instance.BackToMainView();
    }

    /// <summary>
    /// Every marker is reset to white first, so a lower value after a higher one clears old
    /// highlights. The thresholds are then checked cumulatively: 60 lights the 25% and 50% markers
    /// but not the 75% one.
    /// </summary>
    void SetColor(int value)
    {
        show1.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        show1.transform.GetChild(0).GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
        show2.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        show2.transform.GetChild(0).GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
        show3.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        show3.transform.GetChild(0).GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
        if (value >= 25)
        {
            show1.GetComponent<Image>().color = TextColor;
            show1.transform.GetChild(0).GetComponent<Text>().color = TextColor;
        }

        if (value >= 50)
        {
            show2.GetComponent<Image>().color = TextColor;
            show2.transform.GetChild(0).GetComponent<Text>().color = TextColor;
        }

        if (value >= 75)
        {
            show3.GetComponent<Image>().color = TextColor;
            show3.transform.GetChild(0).GetComponent<Text>().color = TextColor;
        }
    }

    /// <summary>
    /// Undoes each registration and listener added in OnOpen, so the next OnOpen starts with none.
    /// </summary>
    public override void OnClose()
    {
        GarvedexGameKernel.Get<AppFacade>()
            .RemoveMediator(typeof(PersonalNewViewMediator).Name);
        GarvedexGameKernel.Get<AppFacade>()
            .RemoveCommand(CHANGESLIDER);
        GarvedexGameKernel.Get<AppFacade>()
            .RemoveCommand(CHANGRCARD);
        closeBtn.onClick.RemoveAllListeners();
        allcontinue_Button.onClick.RemoveAllListeners();
        return_Button.onClick.RemoveAllListeners();
    }
}
