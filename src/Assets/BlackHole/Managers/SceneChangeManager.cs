/*
 * Loads and switches Unity scenes and manages the loading window around them. LoadLevel maps a
 * SceneType to its scene name and starts an asynchronous load, whose callback runs once the load
 * is done. ReloadLevel and BackToMainView load synchronously inside coroutines: the first then
 * restarts SceneLoader for the mode, and the second reopens the cover view. Progress reaches the
 * loading window only as LOADINGP_ROGRESS notifications.
 */
using ZallaVexFramework.Base;
using BlackHole.Global;
using BlackHole.Loader;
using QFramework;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BlackHole.Managers
{
    public class SceneChangeManager : MonoSingleton<SceneChangeManager> 
    {
        private AsyncOperation _async;

        private readonly float _loadingSpeed = 1;
        private float _targetProgress = 1;

        #region 进度条 适用于资源量很大，需要加载一段时间的情况

        private void Start()
        {
            this.gameObject.name = "[SceneChangeManager]";
        }

        /// <summary>
        /// 异步加载需要的场景
        /// </summary>
        /// <param name="sceneName">Scene name.</param>
        public void LoadLevelAsync(string sceneName, SceneLoadedCallBack callback = null)
        {
            // The scene object score count is zeroed before the name check, so an empty name still
            // resets it. An empty name then loads nothing, and its callback never runs.
            DataManager.Instance.SceneObjsScorCount = 0;
            if (string.IsNullOrEmpty(sceneName)) { return; }
            ShowLoadingView();
            StartCoroutine(LoadScene(sceneName, callback));
        }

        /// <summary>
        /// 按枚举类型加载场景
        /// </summary>
        /// <param name="type"></param>
        public void LoadLevel(SceneType type, SceneLoadedCallBack callBack = null)
        {
            // Types other than Single, Classic and Battle load nothing, and the callback is not
            // called.
            switch (type)
            {
                case SceneType.Single:
                    LoadSingleLevel(callBack);
                    break;
                case SceneType.Classic:
                    LoadClassicLevel(callBack);
                    break;
                case SceneType.Battle:
                    LoadBattleLevel(callBack);
                    break;
                default:
                    break;
            }
        }

        private void LoadSingleLevel(SceneLoadedCallBack callback = null)
        {
            LoadLevelAsync(AppConst.singleSceneName,callback);
        }

        private void LoadClassicLevel(SceneLoadedCallBack callback = null)
        {
            LoadLevelAsync(AppConst.classicSceneName,callback);
        }

        private void LoadBattleLevel(SceneLoadedCallBack callback = null)
        {
            LoadLevelAsync(AppConst.battleSceneName,callback);
        }

        #endregion

        /// <summary>
        /// 回到主场景（MenuScene）
        /// </summary>
        public void BackToMainView(BackToMainCallBack callBack = null)
        {
            // The caller's callBack runs after the loader scene is loaded and the cover view
            // reopens. StopAllCoroutines then ends every other coroutine on this manager, such as
            // a pending LoadScene. Banner ads are closed at once, without waiting for the scene
            // change.
            StartCoroutine(BackToMain(() =>
            {
                UIManager.Instance.OpenUIWindow<CoverNewView>();
                if (callBack != null)
                {
                    callBack.Invoke();
                    //玩家回到主菜单，结束协程
                    StopAllCoroutines();
                }
            }));
            welvabex.LyAds.closeAllBannerAd();
        }

        /// <summary>
        /// 重新加载当前场景
        /// </summary>
        public void ReloadLevel(SceneType type)
        {
            switch (type)
            {
                case SceneType.Single:
                    StartCoroutine(ReloadLevelEnumerator(AppConst.singleSceneName, type));
                    break;
                case SceneType.Classic:
                    StartCoroutine(ReloadLevelEnumerator(AppConst.classicSceneName, type));
                    break;
                case SceneType.Battle:
                    StartCoroutine(ReloadLevelEnumerator(AppConst.battleSceneName, type));
                    break;
                default:
                    break;
            }
        }


        #region Enumerator

        private IEnumerator LoadScene(string sceneName, SceneLoadedCallBack callback)
        {
            _async = SceneManager.LoadSceneAsync(sceneName);
            // Checks once per frame, at end of frame, until the async operation completes, then
            // runs the callback; GameController passes one that starts SceneLoader.
            while (!_async.isDone)
            {
                yield return new WaitForEndOfFrame();
            }
            if (callback != null) { callback.Invoke(); }
        }

        private IEnumerator BackToMain(BackToMainCallBack callBack)
        {
            SoundManager.Instance.StopAllSfx();
            // Yielding a bool resumes the coroutine on the next frame, and LoadScene finishes
            // loading by then, so the callback runs in the new scene.
            SceneManager.LoadScene(AppConst.loaderSceneName);
            yield return string.Equals(AppConst.loaderSceneName, SceneManager.GetActiveScene().name);
            if (callBack == null) { yield break; }
            callBack();
        }

        private IEnumerator ReloadLevelEnumerator(string sceneName, SceneType type)
        {
            SoundManager.Instance.StopAllSfx();
            ShowLoadingView();
            // Waits one frame after opening the loading view before starting the blocking scene
            // load.
            yield return null;
            SceneManager.LoadScene(sceneName);
            yield return string.Equals(sceneName, SceneManager.GetActiveScene().name);
            // SceneLoader.StartLoad gets the same SceneType it would get after a first load from
            // GameController.OnStartGame.
            SceneLoader.Instance.StartLoad(type);
        }


        public void ShowLoadingView()
        {
            UIManager.Instance.OpenUIWindow<LoadingNewView>();
        }

        public void ChangeLoadProgress(float progress)
        {
            GarvedexGameKernel.Get<AppFacade>().SendNotification("LOADINGP_ROGRESS", progress);
        }

        public void CloseLoadingView()
        {
            // A progress of 0 is sent to listeners before the window closes.
            ChangeLoadProgress(0f);
            UIManager.Instance.CloseUIWindow<LoadingNewView>();
        }
        #endregion
    }
}
