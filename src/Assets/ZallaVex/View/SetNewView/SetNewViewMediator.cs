/*
 * Backs the settings window: the slider callbacks stage a music volume and an effects volume, and
 * the submit button screens the player's name, applies and stores both volumes, sends the player's
 * info to the ranking service and closes the window. The player's info comes from GameRank and the
 * local data manager from the kernel, both fetched once in the constructor, so both must be
 * available when the mediator is created.
 */
using UnityEngine;

using welvabex;

using BlackHole.Global;
using ZallaVexFramework.Base;
using BlackHole.Managers;

public class SetNewViewMediator : Mediator
{
    private AppFacade m_AppFacade;
    public GameUserInfo gameUserInfo;

    public LocalDataMgr m_LocalDataMgr;
    
    /// <summary>
    /// Staged by the slider callbacks and applied only on submit; a slider that was never moved
    /// leaves its value at the float default 0, and submit then applies that 0.
    /// </summary>
    private float musicVolume;
    private float sfxVolume;
    public SetNewViewMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
    {
        gameUserInfo = BlackHole.Global.GameRank.GetSelfInfo();
        m_LocalDataMgr = GarvedexGameKernel.Get<LocalDataMgr>();
        
    }

    public void CloseBtnEvent()
    {
        UIManager.Instance.CloseUIWindow<SetNewView>();   
        SoundManager.Instance.PlayButton();
    }

    public void ChangeMusicValue(float value)
    {
        musicVolume = value;
    }

    public void ChangeAudioValue(float value)
    {
        sfxVolume = value;
    }

    public void SubmitBtnEvent()
    {
        // A flagged name stops the whole submit: the volumes are not applied, nothing is sent and
        // the window stays open.
        if(welvabex.LyGames.isBadWord(gameUserInfo.user_name)){

            welvabex.LyGames.showToast("名字中含有非法字符,请重新输入");
            return;
        }
        SoundManager.Instance.AdjustMusicVolume(musicVolume);    
        SoundManager.Instance.AdjustSfxVolume(sfxVolume);    

    	m_LocalDataMgr.GlobalMusicVolume = musicVolume;
    	m_LocalDataMgr.GlobalSfxVolume = sfxVolume;

        // The window is closed right after this request is issued, without waiting for this
        // callback; return codes other than -1, 0 and 1 show no toast.
        BlackHole.Global.GameRank.SubmitUserInfo(gameUserInfo, (retCode) =>
        {
//			ret=0"Success"   
//          ret=1"Fail"   
//          ret=-1"NetConnectFail"
            switch (retCode)
            {
                case -1:
                    LyGames.showToast("网络错误");
                    break;
                case 0:
                    LyGames.showToast("提交成功");
                    break;
                case 1:
                    LyGames.showToast("提交失败");
                    break;
                default:
                    break;
            }
        });

        UIManager.Instance.CloseUIWindow<SetNewView>();
    }
}
