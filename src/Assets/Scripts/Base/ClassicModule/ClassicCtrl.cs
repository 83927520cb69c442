/*
 * Runs one classic round from start to settlement. When the component is enabled in the Start or
 * Playing state, it spawns the player, shows the start page and counts down startCount seconds. It
 * then runs a 180-second match clock and sends the formatted time as a notification once per
 * second. When the clock reaches zero, GameOver sorts the round's holes by total score and builds
 * settlement rows from that order. It then submits the accumulated rank score and opens the end
 * view. holeDatas and rankDatas are reused across rounds, and rankDatas must be rebuilt from the
 * sorted holeDatas.
 */
using System.Collections;
using System.Collections.Generic;
using BlackHole.Global;
using BlackHole.Managers;
using BlackHole.Player;
using BlackHole.Tools;
using ZallaVexFramework.Base;
using welvabex;
using QFramework;
using UnityEngine;

namespace BlackHole.Classic
{
    public class ClassicCtrl : MonoBehaviour
    {
        private List<HoleData> holeDatas;
        private List<PlayerRankData> rankDatas;
        private int startCount = 3;
        /// <summary>
        /// Seconds left on the match clock; GameOver also reports elapsed time as 180 minus this
        /// value.
        /// </summary>
        private int endCount = 180;

        private static OpenAdResultCallback sAdCallbackResult = (bool isSuccess) =>
        {
            // Analytics are recorded only when the ad reports success; a failed ad does nothing
            // here.
            if (isSuccess)
            {
                //广告播放成功
                LyAnalytics.eventNum("ad_classic_finish");
            }
        };

        private static WelvaBexRank.SubmitRankScoreCallback callbackSubmitRank = (int retcode) =>
 {
 };

        private void OnEnable()
        {
            // Enabling the component in any other game state skips setup entirely, so no countdown
            // starts.
            if (GameController.Instance.CurGameState==GameController.GameState.Start ||
                GameController.Instance.CurGameState == GameController.GameState.Playing)
            {
                GameController.Instance.OnPlayGame();

                GameController.Instance.SpawnPlayer(SceneType.Classic);

                // Lists are created once and then reused and cleared on later rounds.
                if (rankDatas == null)
                {
                    rankDatas = new List<PlayerRankData>();
                }
                if (holeDatas == null)
                {
                    holeDatas = new List<HoleData>();
                }

                DynamicGI.UpdateEnvironment();
                OpenGamePage();
                StartCountDown();
            }
        }

        private void StartCountDown()
        {
            StartCoroutine(CountDownStart(startCount));
            SoundManager.Instance.PlaySfx(SoundManager.AudioSourceType.BgMusic, SoundManager.Clips.Sfx3sCountDown.ToString(),false);
        }

        private IEnumerator CountDownStart(int countTime)
        {
            // With countTime 3, the notifications carry 3, 2 and 1, one second apart; 0 is never
            // sent, and StartGame runs one second after the "1" notification.
            while (countTime > 0)
            {
                GarvedexGameKernel.Get<AppFacade>().SendNotification("CUTDOWN", countTime);
                countTime--;
                yield return new WaitForSeconds(1);
            }
            StartGame();
        }

        private void StartGame()
        {
            CloseGamePage();
            // Reset here so a re-enabled component starts a full clock rather than continuing from
            // the last value.
            endCount = 180;
            SoundManager.Instance.PlaySfx(SoundManager.AudioSourceType.BgMusic, SoundManager.Clips.MusicSingleMode.ToString(), true);
            StartCoroutine(CountDownGaming());
        }

        private void OpenGamePage()
        {
            UIManager.Instance.OpenUIWindow<StartGameView>();
        }

        private void CloseGamePage()
        {
            UIManager.Instance.CloseUIWindow<StartGameView>();
            UIManager.Instance.OpenUIWindow<ClassicalPlayView>();
        }

        private IEnumerator CountDownGaming()
        {
            while (endCount > 0)
            {
                // Example: endCount 125 gives min 2 and sec 5, so minStr is "02", secStr is "05"
                // and the text is "02:05"; the digit split pads both fields to two digits for
                // values below 100.
                var min = endCount / 60;
                var sec = endCount - min * 60;
                string secStr = string.Format("{0}{1}", sec / 10, sec % 10);
                string minStr = string.Format("{0}{1}", min / 10, min % 10);
                string timeValue = string.Format("{0}:{1}", minStr, secStr);

                GarvedexGameKernel.Get<AppFacade>().SendNotification("CHANGRGAMECUTDOWN", timeValue);
                endCount--;
                yield return new WaitForSeconds(1);
            }
            // The loop's last notification is "00:01", so GameOver sends "00:00" itself.
            GameOver();
        }

        private void GameOver()
        {
            StopAllCoroutines();
            LyAds.openAd("hd_finish", sAdCallbackResult);
            GameController.Instance.OnGameEnd();
            GarvedexGameKernel.Get<AppFacade>().SendNotification("CHANGRGAMECUTDOWN","00:00");
            // Sorting must come first: CalculateRankData reads holeDatas by rank and sets
            // Exp_SingleRound, which the score on the next lines reads.
            CalculateRankList();
            CalculateRankData();

            // The submitted score is this round's settlement integral plus the stored rank score,
            // parsed as an integer when the stored string is not empty.
            var score = DataManager.Instance.Exp_SingleRound;
            if (!string.IsNullOrEmpty(GameRank.getSelfRankScore()))
            {
                score += int.Parse(GameRank.getSelfRankScore());
            }
            GameRank.SubmitRankScore(score + "", callbackSubmitRank);
            LyAnalytics.eventValue("classic_game_score", new Dictionary<string, string> { { "score", GarvedexGameKernel.Get<LocalDataMgr>().myPlayerData.CurrentScore_Total.ToString() } },180 - endCount);
            // The end view is opened before the rank rows are sent; the shared player list is
            // cleared and nulled only afterwards, once its hole data has already been copied.
            ShowRank();

            //重置GamingRankData里的SingleRoundPlayers
            ClassicRankData.ResetRankData();
            //调用解锁皮肤
            GameController.Instance.CheckSkinUnlock();

            GameRank.SetSelfGoods((int)Var.ItemTypeId.Gold, 1);
        }

        /// <summary>
        /// Builds one row per sorted hole, with rank i + 1. The settlement integral is looked up in
        /// JSON by the rank as a string, so index 0 uses key "1". If a row's name equals the
        /// signed-in user name, that rank and integral are stored in DataManager, and a later match
        /// overwrites an earlier one.
        /// </summary>
        private void CalculateRankData()
        {
            rankDatas.Clear();
            for (int i = 0; i < holeDatas.Count; i++)
            {
                PlayerRankData tempData = new PlayerRankData();
                tempData.rankID = i + 1;
                tempData.levelScore = "成绩" + holeDatas[i].CurrentScore_Total;
                tempData.levelAdd = "积分 +" + JsonTools.LoadJsonData<GameSettlement_Classical>((i + 1).ToString()).Integral;
                tempData.playerName = holeDatas[i].PlayerName;
                if (tempData.playerName.Equals(GameRank.GetSelfInfo().user_name))
                {
                    DataManager.Instance.Exp_SingleRound = JsonTools.LoadJsonData<GameSettlement_Classical>((i + 1).ToString()).Integral;
                    DataManager.Instance.HighestRank_SingleRound = i + 1;
                }
                rankDatas.Add(tempData);
            }
        }

        private void ShowRank()
        {
            UIManager.Instance.OpenUIWindow<ClassicalNewEndView>();
            GarvedexGameKernel.Get<AppFacade>().SendNotification("ADDRANKINFO",rankDatas);
        }

        /// <summary>
        /// Copies each player's HoleData from the shared round list, then bubble-sorts it by
        /// CurrentScore_Total in descending order. Because the comparison is strict, equal scores
        /// keep their order; for example, scores 5, 9, 7 become 9, 7, 5.
        /// </summary>
        private void CalculateRankList()
        {
            holeDatas.Clear();
            var ctrlDatas = ClassicRankData.SingleRoundPlayers;
            for (int i = 0; i < ctrlDatas.Count; i++)
            {
                holeDatas.Add(ctrlDatas[i].HoleData);
            }

            for (int i = 0; i < holeDatas.Count - 1; i++)
            {
                for (int j = 0; j < holeDatas.Count - 1 - i; j++)
                {
                    if (holeDatas[j].CurrentScore_Total < holeDatas[j + 1].CurrentScore_Total)
                    {
                        var temp = holeDatas[j];
                        holeDatas[j] = holeDatas[j + 1];
                        holeDatas[j + 1] = temp;
                    }
                }
            }
        }
    }
}
