/*
 * Starts a battle round: when enabled during the Start or Playing state, it spawns the player,
 * shows the start window and runs a countdown. The countdown sends one notification per second,
 * then swaps the start window for the battle view and starts looping music. Each frame it checks
 * the main player in BattleRankData, and the first time that player is dead it shows an ad and
 * ends the game. isEnd keeps this to once per enable.
 */
using BlackHole.Managers;
using ZallaVexFramework.Base;
using welvabex;
using QFramework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BlackHole.Battle {
    public class BattleCtrl : MonoBehaviour {
        private int startCount = 3;
        bool isEnd = false;

        private void OnEnable() {
            // Enabled in any other game state, the component does nothing.
            if (GameController.Instance.CurGameState == GameController.GameState.Start || GameController.Instance.CurGameState == GameController.GameState.Playing) {
                isEnd = false;
                GameController.Instance.OnPlayGame();
                GameController.Instance.SpawnPlayer(SceneType.Battle);
                DynamicGI.UpdateEnvironment();
                OpenGamePage();
                StartCountDown();
            }
        }

        private void StartCountDown() {
            StartCoroutine(CountDownStart(startCount));
            // The countdown sound plays on the BgMusic source, so the round music started later
            // replaces it there.
            SoundManager.Instance.PlaySfx(SoundManager.AudioSourceType.BgMusic, SoundManager.Clips.Sfx3sCountDown.ToString(), false);
        }

        /// <summary>
        /// With countTime 3 it sends "CUTDOWN" with 3, 2 and 1 one second apart, then starts the
        /// game about three seconds after the first.
        /// </summary>
        private IEnumerator CountDownStart(int countTime) {
            while (countTime > 0) {
                ZallaVexFramework.Base.GarvedexGameKernel.Get<AppFacade>().SendNotification("CUTDOWN", countTime);
                countTime--;
                yield return new WaitForSeconds(1);
            }
            StartGame();
        }

        private void StartGame() {
            CloseGamePage();
            //游戏开始界面消失

            SoundManager.Instance.PlaySfx(SoundManager.AudioSourceType.BgMusic, SoundManager.Clips.MusicSingleMode.ToString(), true);
        }

        private void Update() {
            // isEnd stops a dead player from triggering GameOver again on later frames.
            if (BattleRankData.mainPlayer.BlackHoleState == Player.BlackHoleState.Dead && !isEnd) {
                GameOver();
            }
        }

        //开始界面UI展开
        private void OpenGamePage() {
            UIManager.Instance.OpenUIWindow<StartGameView>();
        }

        //开始界面UI收回
        private void CloseGamePage() {
            UIManager.Instance.CloseUIWindow<StartGameView>();

            //战斗界面展开
            UIManager.Instance.OpenUIWindow<BattlePlayView>();
        }

        private void GameOver() {
            // Set first so the next Update skips GameOver.
            isEnd = true;
            // The callback only records an analytics event when the ad succeeds. OnGameEnd runs
            // right after the ad opens, without waiting for it.
            OpenAdResultCallback adCallback = delegate (bool isSuccess) {
                if (isSuccess) {
                    LyAnalytics.eventNum("ad_seek_finish");
                }
            };
            LyAds.openAd("hd_finish", adCallback);
            GameController.Instance.OnGameEnd();
        }
    }
}
