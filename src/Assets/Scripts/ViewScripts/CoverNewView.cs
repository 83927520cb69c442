/*
 * Main menu window. Opening tells GameController the game is at the main menu, starts the menu
 * music and wires every button; closing removes all those listeners, so reopening does not stack
 * handlers. The promotion and video-share buttons are shown only when the SDK returns an icon path
 * and that icon downloads without error, and the icon then replaces the button image. Mode buttons
 * start a game of the matching SceneType and request a banner ad, while the other buttons open
 * further windows.
 */
using BlackHole;
using BlackHole.Managers;
using ZallaVexFramework.Log;
using welvabex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoverNewView : UIWindowBase
{
	public Button classical_Button;
	public Button oneself_Button;
	public Button survive_Button;
	public Button Rank_Button;
	public Button Skin_Button;
	public Button Help_Button;
	public Button Setting_Button;
    public Button promo_Button;
    public Button videoShare_Button;
	public override void OnInit()
    {
		classical_Button = transform.Find("GameLayout/classical_Button").GetComponent<Button>();
		oneself_Button = transform.Find("GameLayout/oneself_Button").GetComponent<Button>();
		survive_Button= transform.Find("GameLayout/survive_Button").GetComponent<Button>();
		Rank_Button = transform.Find("ButtonLayout/Rank_Button").GetComponent<Button>();
		Skin_Button = transform.Find("ButtonLayout/Skin_Button").GetComponent<Button>();
		Help_Button = transform.Find("ButtonLayout/Help_Button").GetComponent<Button>();
		Setting_Button = transform.Find("ButtonLayout/Setting_Button").GetComponent<Button>();
        promo_Button = transform.Find("PromoBtn").GetComponent<Button>();
        videoShare_Button = transform.Find("VideoShareBtn").GetComponent<Button>();
    }

    public override void OnOpen()
    {
        GameController.Instance.OnMainMenu();
        SoundManager.Instance.PlaySfx(SoundManager.AudioSourceType.BgMusic, SoundManager.Clips.MusicMenu.ToString(), true);

        classical_Button.onClick.AddListener(ClassicalBtnEvent);
		oneself_Button.onClick.AddListener(OneselfBtnEvent);
        survive_Button.onClick.AddListener(SurviveBtnEvent);
		Rank_Button.onClick.AddListener(RankBtnEvent);
		Skin_Button.onClick.AddListener(SkinBtnEvent);
		Help_Button.onClick.AddListener(HelpBtnEvent);
		Setting_Button.onClick.AddListener(SettingBtnEvent);
        // Logs the "success" flag as 1 or 0 depending on whether the promoted app opened, then
        // rechecks both SDK buttons, which may hide or re-show them.
        promo_Button.onClick.AddListener(() =>
        {
            Dictionary<string, string> integrateEvents = new Dictionary<string, string>();
            if (LyGames.openPromotApp())
                integrateEvents.Add("success", "1");
            else
                integrateEvents.Add("success", "0");
            LyAnalytics.eventNum("count_cpht", integrateEvents);
            CheckSDKButtonStatus();
        });
        videoShare_Button.onClick.AddListener(() =>
        {
            Dictionary<string, string> integrateEvents = new Dictionary<string, string>();
            // A failed share attempt also shows a toast saying the feature is not supported yet.
            if (LyGames.openWhShare())
                integrateEvents.Add("success", "1");
            else
            {
                integrateEvents.Add("success", "0");
                LyGames.showToast("此功能暂不支持");
            }
            LyAnalytics.eventNum("count_whfx", integrateEvents);
        });
        //Check if integrate success.
        CheckSDKButtonStatus();


    }
    public override void OnClose()
    {
        classical_Button.onClick.RemoveAllListeners();
        oneself_Button.onClick.RemoveAllListeners();
        survive_Button.onClick.RemoveAllListeners();
        Rank_Button.onClick.RemoveAllListeners();
        Skin_Button.onClick.RemoveAllListeners();
        Help_Button.onClick.RemoveAllListeners();
        Setting_Button.onClick.RemoveAllListeners();
        promo_Button.onClick.RemoveAllListeners();
        videoShare_Button.onClick.RemoveAllListeners();
    }

    private void CheckSDKButtonStatus()
    {
        // Either path may be null or empty; an empty path hides its button at once instead of
        // starting a download.
        var PromoIconPath = LyGames.getPromotAppIconPath();
        var WhShareIconPath = LyGames.getWhShareIconPath();

        Debug.Log("PromoIcon Path: " + PromoIconPath);

        if (!string.IsNullOrEmpty(WhShareIconPath))
        {
            // Each non-empty path starts its own coroutine, so the two icons load independently
            // and may finish in any order.
            StartCoroutine(CheckSDKButtonCoroutine(videoShare_Button, WhShareIconPath));
        }
        else
        {
            Debug.Log("Can't get WhShareIconPath. Won't enable corresponding button.");
            videoShare_Button.gameObject.SetActive(false);
        }
        if (!string.IsNullOrEmpty(PromoIconPath))
        {
            StartCoroutine(CheckSDKButtonCoroutine(promo_Button, PromoIconPath));
        }
        else
        {
            Debug.Log("Can't get PromoIconPath. Won't enable corresponding button.");
            promo_Button.gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// Downloads the icon at url and, on success, uses it as the button's sprite; on error the
    /// button is hidden and nothing else changes.
    /// </summary>
    private IEnumerator CheckSDKButtonCoroutine(Button button, string url)
    {
        using WWW targetFile = new WWW(url);
        // Checks isDone once per frame until the request finishes; there is no timeout.
        yield return new WaitUntil(() => { return targetFile.isDone; });
        if (!string.IsNullOrEmpty(targetFile.error))
        {
            button.gameObject.SetActive(false);
            yield break;
        }
        
        Texture2D iconTexture = targetFile.texture;
        // The sprite covers the whole texture with a centered pivot, and SetNativeSize then
        // resizes the image to the sprite's native size.
        Sprite iconSprite = Sprite.Create(iconTexture, new Rect(0, 0, iconTexture.width, iconTexture.height), new Vector2(0.5f, 0.5f));
        Image iconImage = button.GetComponent<Image>();
        iconImage.sprite = iconSprite;
        iconImage.SetNativeSize();

        // activeInHierarchy is also false when a parent is inactive; SetActive(true) only switches
        // on the button itself.
        if (!button.gameObject.activeInHierarchy)
        {
            button.gameObject.SetActive(true);
            Debug.Log(button.name + " enabled.");
        }
    }

    private void ClassicalBtnEvent()
    {

        this.Log("ClassicalBtnEvent");
        // Starts the classic scene first; the banner ad request follows, and the mode and ad
        // counters are logged only if the ad callback reports success.
        GameController.Instance.OnStartGame(SceneType.Classic);
        OpenAdResultCallback callback = (bool isSuccess) => {
            if (isSuccess)
            {
                LyAnalytics.eventNum("classic_mode_count");
                LyAnalytics.eventNum("ad_classic_baner");
            }
        };
        LyAds.openAd("banner", callback);
    }

	private void OneselfBtnEvent()
    {
        this.Log("OneselfBtnEvent");
        // Same flow as the classic button, but for SceneType.Single with its own event names.
        GameController.Instance.OnStartGame(SceneType.Single);
        OpenAdResultCallback callback = (bool isSuccess) => {
            if (isSuccess)
            {
                LyAnalytics.eventNum("person_mode_count");
                LyAnalytics.eventNum("ad_person_baner");
            }
        };
        LyAds.openAd("banner", callback);
    }
    private void SurviveBtnEvent()
    {
       
        this.Log("SurviveBtnEvent");
        // Same flow for SceneType.Battle.
        GameController.Instance.OnStartGame(SceneType.Battle);
        OpenAdResultCallback callback = (bool isSuccess) => {
            if (isSuccess)
            {
                LyAnalytics.eventNum("seek_mode_count");
                LyAnalytics.eventNum("ad_seek_baner");
            }
        };

        LyAds.openAd("banner", callback);

    }
	
	

	/// <summary>
	/// Opens the leaderboard window, whose content is loaded in ListNewView.OnOpen.
	/// </summary>
	private void RankBtnEvent()
	{
		UIManager.Instance.OpenUIWindow<ListNewView>();
	}
	private void SkinBtnEvent()
	{
		UIManager.Instance.OpenUIWindow<SkinNewView>();
    }

	private void HelpBtnEvent()
	{
		UIManager.Instance.OpenUIWindow<HelpNewView>();
	}

	private void SettingBtnEvent()
	{
		UIManager.Instance.OpenUIWindow<SetNewView>();
	}

}
