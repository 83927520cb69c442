/*
 * Mediator for the skin picker. It exposes the kernel's ServerDataMgr, fetched once in the
 * constructor, and closes the picker window with a button sound.
 */
using UnityEngine;
using ZallaVexFramework;
using ZallaVexFramework.Base;
using BlackHole.Global;
using BlackHole.Managers;

public class SkinNewViewMediator : Mediator
{
    public ServerDataMgr ServerDataMgr;
    public SkinNewViewMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
    {
        this.ServerDataMgr = GarvedexGameKernel.Get<ServerDataMgr>();
    }

    public void CloseBtnEvent()
    {
        UIManager.Instance.CloseUIWindow<SkinNewView>();
        SoundManager.Instance.PlayButton();
        
    }



}
