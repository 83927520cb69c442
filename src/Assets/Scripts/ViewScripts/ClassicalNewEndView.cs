/*
 * Classic-mode end window that lists each player's result as a row cloned from a template. Opening
 * registers its mediator and the ADDRANKINFO command, so a notification carrying a list of
 * PlayerRankData reaches AddRankInfo once per entry; closing unregisters both and destroys the
 * rows. Both buttons close this window and the play window, then either go back to the main view
 * or restart the classic level.
 */
using BlackHole;
using BlackHole.Managers;
using BlackHole.Tools;
using ZallaVexFramework.Base;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClassicalNewEndView : UIWindowBase
{
    public const string ADDRANKINFO = "ADDRANKINFO";



    // GameLayout
    public Button Close_Button;
    public GameObject Grid;
    public Button Continue_Button;
    
    public GameObject GridParent;
    ClassicalNewEndViewMediator m_ClassicalNewEndViewMediator;
    /// <summary>
    /// Rows created by AddRankInfo, kept so OnClose can destroy them.
    /// </summary>
    public List<GameObject> GoList = new List<GameObject>();
    public override void OnInit()
    {
        m_ClassicalNewEndViewMediator = new ClassicalNewEndViewMediator(typeof(ClassicalNewEndViewMediator).Name, this);
        Close_Button = transform.Find("Close_Button").GetComponent<Button>();
        Grid = transform.Find("Grid").gameObject;
        GridParent = transform.Find("GridParent").gameObject;
        Continue_Button = transform.Find("Continue_Button").GetComponent<Button>();
        

    }

    public override void OnOpen()
    {
        GarvedexGameKernel.Get<AppFacade>().RegisterMediator(m_ClassicalNewEndViewMediator);
        GarvedexGameKernel.Get<AppFacade>().RegisterCommand(ADDRANKINFO, () => { return new AddRankInfoCommand(); });
        // Listeners are added on each open and all removed in OnClose, so reopening does not stack
        // handlers.
        Close_Button.onClick.AddListener(CloseBtnEvent);
        Continue_Button.onClick.AddListener(ReturnBtnEvent);
        

    }





    /// <summary>
    /// Relies on the mediator registered in OnOpen, looked up by its type name; the notification
    /// body must be a List of PlayerRankData or the cast throws.
    /// </summary>
    public class AddRankInfoCommand : SimpleCommand
    {
        public override void Execute(INotification Notification)
        {
          
            ClassicalNewEndViewMediator mediator = (ClassicalNewEndViewMediator)(GarvedexGameKernel.Get<AppFacade>().RetrieveMediator(typeof(ClassicalNewEndViewMediator).Name));
            mediator.AddRankInfo((List<PlayerRankData>)(Notification.Body));
        }
    }

    public void AddRankInfo(PlayerRankData newValue)
    {
        // The clone is activated explicitly because it copies the template's active state.
        GameObject go = GameObject.Instantiate(Grid);
        go.SetActive(true);
        go.GetComponent<SetGridInfo>().SetInfo(newValue);
        go.transform.SetParent(GridParent.transform);
        go.transform.localScale = Vector3.one;
        // The row whose name equals the local user's name gets a different image color; matching
        // is by name, so another player with the same name is tinted too.
        if (newValue.playerName.Equals(BlackHole.Global.GameRank.GetSelfInfo().user_name))
        {
            go.GetComponent<Image>().color = Color.white;

            go.GetComponent<Image>().color = ColorFormat.HexToRGB("f8eb5e");
        }
        GoList.Add(go);
    }

    private void CloseBtnEvent()
    {
        UIManager.Instance.CloseUIWindow<ClassicalNewEndView>();
        UIManager.Instance.CloseUIWindow<ClassicalPlayView>();
        SceneChangeManager.Instance.BackToMainView(null);

    }

    private void ReturnBtnEvent()
    {
        UIManager.Instance.CloseUIWindow<ClassicalNewEndView>();
        UIManager.Instance.CloseUIWindow<ClassicalPlayView>();
        GameController.Instance.OnRestartGame();
        SceneChangeManager.Instance.ReloadLevel(SceneType.Classic);

    }

    public override void OnClose()
    {
        GarvedexGameKernel.Get<AppFacade>().RemoveMediator(typeof(ClassicalNewEndViewMediator).Name);
        GarvedexGameKernel.Get<AppFacade>().RemoveCommand(ADDRANKINFO);
        Close_Button.onClick.RemoveAllListeners();

        Continue_Button.onClick.RemoveAllListeners();
        for (int i=0;i< GoList.Count;i++)
        {
            UnityEngine.Object.Destroy(GoList[i]) ;
        }
        GoList.Clear();

    }




}
