/*
 * Runs one single-player round. On enable, if the game is starting or playing, it spawns the
 * player, opens the start view and counts down, then opens the in-round view and counts down the
 * round. During the round it reports the share of the scene's score eaten on every frame. When
 * time runs out, GameOver ends the game, adds this round's points to the rank score and opens the
 * result view. Views get their values only through AppFacade notifications, and m_IsGaming gates
 * the per-frame work between StartGame and GameOver.
 */
using System.Collections;
using BlackHole.Global;
using BlackHole.Managers;
using ZallaVexFramework.Base;
using welvabex;
using QFramework;
using UnityEngine;

namespace BlackHole.Single
{
    public class SingleCtrl : MonoBehaviour
    {
        /// <summary>
        /// Seconds of the start countdown and of the round (180 is three minutes); each coroutine
        /// ticks once per second.
        /// </summary>
        private int startCount = 3;
        private int endCount = 180;
        private bool m_IsGaming;
        private float m_EatShare;
        /// <summary>
        /// A share is always between 0 and 1, so -1 makes the first UpdateEatShare notify.
        /// </summary>
        private float m_LastShare = -1;

        private static OpenAdResultCallback sAdCallbackResult = (bool isSuccess) =>
        {
            if (isSuccess)
            {
                LyAnalytics.eventNum("ad_person_finish");
            }
        };

        private static WelvaBexRank.SubmitRankScoreCallback callbackSubmitRank = (int retcode) =>
        {
        };

        private void OnEnable()
        {
            if (GameController.Instance.CurGameState == GameController.GameState.Start ||
                GameController.Instance.CurGameState == GameController.GameState.Playing)
            {
                GameController.Instance.OnPlayGame();
                GameController.Instance.SpawnPlayer(SceneType.Single);

                DynamicGI.UpdateEnvironment();
                UIManager.Instance.OpenUIWindow<StartGameView>();
                StartCoroutine(CountDownStart(startCount));
                SoundManager.Instance.PlaySfx(SoundManager.AudioSourceType.BgMusic, SoundManager.Clips.Sfx3sCountDown.ToString(), false);
            }
        }

        private IEnumerator CountDownStart(int countTime)
        {
            while (countTime > 0)
            {
                // Sends 3, 2 and 1; StartGame follows one second after the last.
                GarvedexGameKernel.Get<AppFacade>().SendNotification(StartGameView.CUTDOWN, countTime);
                countTime--;
                yield return new WaitForSeconds(1);
            }
            StartGame();
        }

        private void StartGame()
        {
            UIManager.Instance.CloseUIWindow<StartGameView>();
            UIManager.Instance.OpenUIWindow<OneSelfView>();
            SoundManager.Instance.PlaySfx(SoundManager.AudioSourceType.BgMusic, SoundManager.Clips.MusicSingleMode.ToString(), true);
            m_IsGaming = true;
            UpdateEatShare();
            StartCoroutine(CountDownGaming());
        }

        private IEnumerator CountDownGaming()
        {
            while (endCount > 0)
            {
                // Formats as minutes and seconds: 180 gives "03:00" and 75 gives "01:15". The last
                // value sent is "00:01".
                GarvedexGameKernel.Get<AppFacade>().SendNotification(OneSelfView.CHANGEGAMECUTDOWN, string.Format("{0:00}:{1:00}", endCount / 60, endCount % 60));
                endCount--;
                yield return new WaitForSeconds(1);
            }
            GameOver();
        }

        private void Update()
        {
            if (m_IsGaming)
            {
                UpdateEatShare();
            }
        }

        /// <summary>
        /// 计算吞噬比例（玩家总分 / 场景物体总分）
        /// </summary>
        private void UpdateEatShare()
        {
            int sceneScore = DataManager.Instance.SceneObjsScorCount;
            int playerScore = GarvedexGameKernel.Get<LocalDataMgr>().myPlayerData.CurrentScore_Total;
            // Example: a scene worth 400 and a player at 100 give 0.25. Values above 1 clamp to 1,
            // and a scene worth 0 gives 0.
            m_EatShare = sceneScore > 0 ? Mathf.Clamp01((float)playerScore / sceneScore) : 0;
            // Views are notified only when the share changes, not every frame.
            if (m_EatShare != m_LastShare)
            {
                m_LastShare = m_EatShare;
                GarvedexGameKernel.Get<AppFacade>().SendNotification(OneSelfView.CHANGESLIDERVALUE, m_EatShare);
            }
        }

        private void GameOver()
        {
            m_IsGaming = false;
            StopAllCoroutines();
            LyAds.openAd("hd_finish", sAdCallbackResult);
            GameController.Instance.OnGameEnd();
            // Forces the display to "00:00", since the countdown loop stopped at "00:01".
            GarvedexGameKernel.Get<AppFacade>().SendNotification(OneSelfView.CHANGEGAMECUTDOWN, "00:00");

            GarvedexGameKernel.Get<LocalDataMgr>().RoundEatPercent = m_EatShare;
            // The share becomes whole points, cut toward zero: 0.256 gives 25.
            int points = (int)(m_EatShare * 100);
            DataManager.Instance.Exp_SingleRound = points;

            var score = DataManager.Instance.Exp_SingleRound;
            // Adds the stored rank score: a previous "40" plus 25 points submits "65". A stored
            // value that is not a number throws from int.Parse.
            if (!string.IsNullOrEmpty(GameRank.getSelfRankScore()))
            {
                score += int.Parse(GameRank.getSelfRankScore());
            }
            GameRank.SubmitRankScore(score + "", callbackSubmitRank);

            UIManager.Instance.OpenUIWindow<PersonalNewView>();
            GarvedexGameKernel.Get<AppFacade>().SendNotification(PersonalNewView.CHANGESLIDER, m_EatShare);
            GarvedexGameKernel.Get<AppFacade>().SendNotification(PersonalNewView.CHANGRCARD, points);

            //调用解锁皮肤
            GameController.Instance.CheckSkinUnlock();
        }
    }
}
