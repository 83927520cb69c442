/*
 * Window that shows one skin's icon, its unlock condition text and, for an unlocked skin, the Get
 * marker. OnInit finds the six icon objects, the text and Get by path, and it publishes this
 * window as the static Instance. SkinSet uses that Instance to call SetInfo right after asking
 * UIManager to open the window. The close button destroys the window through UIManager rather than
 * only closing it.
 */
using UnityEngine;
using UnityEngine.UI;
using ZallaVexFramework;
using BlackHole.Global;
using ZallaVexFramework.Base;


public class UnLockView : UIWindowBase
{
    /// <summary>
    /// Set only in OnInit, so it refers to the most recently initialized window and is not cleared
    /// when that window is destroyed.
    /// </summary>
    public static UnLockView Instance;
    public Button CloseBtn;
    public GameObject bear_icon;
    public GameObject bigeye_icon;
    public GameObject cat_icon;
    public GameObject felix_icon;
    public GameObject frog_icon;
    public GameObject green_icon;
    public Text ShowText;
    public GameObject Get;
    public override void OnInit()
    {
        Instance = this;
        CloseBtn = transform.Find("CloseBtn").GetComponent<Button>();
        bear_icon = transform.Find("Icon/bear_icon").gameObject;
        bigeye_icon = transform.Find("Icon/big-eye_icon").gameObject;
        cat_icon = transform.Find("Icon/cat_icon").gameObject;
        felix_icon = transform.Find("Icon/felix_icon").gameObject;
        frog_icon = transform.Find("Icon/frog_icon").gameObject;
        green_icon = transform.Find("Icon/green_icon").gameObject;
        ShowText = transform.Find("Text/Text").GetComponent<Text>();
        Get = transform.Find("Get").gameObject;
    }

    public void SetInfo(Skins_BlackHole skins_BlackHole)
    {
        // All icons are hidden first, so only the one matching FileName_UI ends up visible; an
        // unknown name leaves every icon hidden.
        bear_icon.SetActive(false);
        bigeye_icon.SetActive(false);
        cat_icon.SetActive(false);
        felix_icon.SetActive(false);
        frog_icon.SetActive(false);
        green_icon.SetActive(false);

        switch (skins_BlackHole.FileName_UI)
        {
            case "bear_icon":
                bear_icon.SetActive(true);
                break;
            case "big-eye_icon":
                bigeye_icon.SetActive(true);
                break;
            case "cat_icon":
                cat_icon.SetActive(true);
                break;
            case "felix_icon":
                felix_icon.SetActive(true);
                break;
            case "frog_icon":
                frog_icon.SetActive(true);
                break;
            case "green_icon":
                green_icon.SetActive(true);
                break;
            default:
                break;
        }

        ShowText.text = skins_BlackHole.UnlockCond_Text;

        if (skins_BlackHole.IsUnlocked == 1)
        {
            Get.SetActive(true);
        }



    }

    public override void OnOpen()
    {
        CloseBtn.onClick.AddListener(() =>
        {

            UIManager.Instance.DestroyUI(this);
        });
    }

    public override void OnClose()
    {
        // Clearing here keeps OnOpen from stacking a second close listener when the window opens
        // again.
        CloseBtn.onClick.RemoveAllListeners();
    }
}
