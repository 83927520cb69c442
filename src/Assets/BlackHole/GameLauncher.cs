using BlackHole.Global;
using BlackHole.Managers;
using ZallaVexFramework.Base;
using UnityEngine;
using welvabex;

namespace BlackHole
{
    // The loader scene's one object: starts the game and answers the back key.
    public class GameLauncher : MonoBehaviour
    {
        private void Start()
        {
            // Back from a round the loader scene comes again, with the UI root kept.
            if (GameObject.Find("UIRoot") != null)
            {
                return;
            }
            SdkLoader.init();
            GarvedexGameKernel.Get<LocalDataMgr>();
            ServerDataInit.Instance.InitServerData();
            GarvedexGameKernel.Get<ServerDataMgr>();
            UIManager.Instance.OpenUIWindow<ShowText>();
            UIManager.Instance.OpenUIWindow<CoverNewView>();
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                GameController.Instance.OnGameExit();
            }
        }
    }
}
