/*
 * Settings window for the player's name, sex and portrait, plus music and sound volume. OnOpen
 * registers its mediator, wires the controls and fills them from the mediator's gameUserInfo and
 * m_LocalDataMgr. Name and sex edits write straight into that gameUserInfo, while the volume
 * sliders and the close and confirm buttons call mediator methods. OnClose removes every listener
 * and the mediator.
 */
using ZallaVexFramework.Base;
using UnityEngine;
using UnityEngine.UI;

public class SetNewView : UIWindowBase
{
    private SetNewViewMediator m_SetNewViewMediator;

    public Button allclose_Button;
    public Toggle mansexcase_Toggle;
    public Toggle womansexcase_Toggle;
    public InputField name_Input;
    public Button sure_Button;
    public GameObject man;
    public GameObject woman;
    public Slider Music_Slider;
    public Slider Audio_Slider;

    public override void OnInit()
    {
        m_SetNewViewMediator = new SetNewViewMediator(typeof(SetNewViewMediator).Name, this);
        allclose_Button = transform.Find("allclose_Button").GetComponent<Button>();
        mansexcase_Toggle = transform.Find("sex/mansexcase_Toggle").GetComponent<Toggle>();
        womansexcase_Toggle = transform.Find("sex/womansexcase_Toggle").GetComponent<Toggle>();
        name_Input = transform.Find("name/name_Input").GetComponent<InputField>();
        sure_Button = transform.Find("sure_Button").GetComponent<Button>();
        man = transform.Find("photo-case/photo-size/man").gameObject;
        woman = transform.Find("photo-case/photo-size/woman").gameObject;
        Music_Slider = transform.Find("Music_Slider").GetComponent<Slider>();
        Audio_Slider = transform.Find("Audio_Slider").GetComponent<Slider>();
    }

    public override void OnOpen()
    {
        GarvedexGameKernel.Get<AppFacade>().RegisterMediator(m_SetNewViewMediator);
        allclose_Button.onClick.AddListener(m_SetNewViewMediator.CloseBtnEvent);
        // Only the man toggle has a listener, and its off state is taken as choosing woman.
        mansexcase_Toggle.onValueChanged.AddListener(ToggleSelect);
        sure_Button.onClick.AddListener(SubmitBtnEvent);
        name_Input.onValueChanged.AddListener(OnNameValueChange);
        Music_Slider.onValueChanged.AddListener(m_SetNewViewMediator.ChangeMusicValue);
        Audio_Slider.onValueChanged.AddListener(m_SetNewViewMediator.ChangeAudioValue);

        // The listeners are added before the controls are filled, so these assignments can fire
        // them. Setting the text writes the name back, a changed isOn can set sex and head_id, and
        // a changed slider value calls its mediator method with the stored volume.
        name_Input.text = m_SetNewViewMediator.gameUserInfo.user_name;
        // sex 1 means man. Any other value, including 0, shows the woman portrait and toggle.
        if (m_SetNewViewMediator.gameUserInfo.sex == 1)
        {
            man.SetActive(true);
            woman.SetActive(false);
            mansexcase_Toggle.isOn = true;
        }
        else
        {
            man.SetActive(false);
            woman.SetActive(true);
            womansexcase_Toggle.isOn = true;
        }
        Music_Slider.value = m_SetNewViewMediator.m_LocalDataMgr.GlobalMusicVolume;
        Audio_Slider.value = m_SetNewViewMediator.m_LocalDataMgr.GlobalSfxVolume;
    }

    void ToggleSelect(bool select)
    {
        if (select)
        {
            man.SetActive(true);
            woman.SetActive(false);
            m_SetNewViewMediator.gameUserInfo.sex = 1;
            // head_id is stored as the text "1" or "2"; ranking rows show the man portrait when
            // the trimmed head_id is "1".
            m_SetNewViewMediator.gameUserInfo.head_id = 1 + string.Empty;
        }
        else
        {
            man.SetActive(false);
            woman.SetActive(true);
            m_SetNewViewMediator.gameUserInfo.sex = 2;
            m_SetNewViewMediator.gameUserInfo.head_id = 2 + string.Empty;
        }
    }

    void SubmitBtnEvent()
    {
        m_SetNewViewMediator.SubmitBtnEvent();
    }

    void OnNameValueChange(string name)
    {
        // Each change is written into gameUserInfo at once, not only when the confirm button is
        // pressed.
        m_SetNewViewMediator.gameUserInfo.user_name = name;
    }

    public override void OnClose()
    {
        allclose_Button.onClick.RemoveAllListeners();
        mansexcase_Toggle.onValueChanged.RemoveAllListeners();
        sure_Button.onClick.RemoveAllListeners();
        name_Input.onValueChanged.RemoveAllListeners();
        Music_Slider.onValueChanged.RemoveAllListeners();
        Audio_Slider.onValueChanged.RemoveAllListeners();
        GarvedexGameKernel.Get<AppFacade>().RemoveMediator(m_SetNewViewMediator.GetType().Name);
    }
}
