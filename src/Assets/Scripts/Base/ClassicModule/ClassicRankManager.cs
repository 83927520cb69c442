/*
 * Keeps a live leaderboard during play. Each frame in the Playing state, it re-sorts the round's
 * holes by total score and moves the first-place indicator when the leader changes. It also finds
 * the local player's row and sends the top five plus that row as a notification. playerList refers
 * to the shared ClassicRankData.SingleRoundPlayers list, so sorting here also reorders that list.
 * dataList is kept index-aligned with it.
 */
using System.Collections.Generic;
using BlackHole.Managers;
using BlackHole.Player;
using ZallaVexFramework.Base;
using QFramework;
using UnityEngine;

namespace BlackHole.Classic
{
    public class ClassicRankManager : MonoBehaviour
    {
        private List<BlackHoleCtrl> playerList;
        private List<HoleData> dataList;
        private List<PlayerRankData> rankData;
        private PlayerRankData mainData;
        private BlackHoleCtrl oldKing;

        private void OnEnable()
        {
            if (GameController.Instance.CurGameState == GameController.GameState.Start || GameController.Instance.CurGameState == GameController.GameState.Playing)
            {
                // If playerList already refers to the shared list, a fresh list is swapped in
                // first so that the Clear below cannot empty the shared round list.
                if (playerList == null || playerList == ClassicRankData.SingleRoundPlayers)
                {
                    playerList = new List<BlackHoleCtrl>();
                }
                playerList.Clear();
                playerList = ClassicRankData.SingleRoundPlayers;

                if (dataList == null)
                {
                    dataList = new List<HoleData>();
                }
                dataList.Clear();

                if (rankData == null)
                {
                    rankData = new List<PlayerRankData>();
                }
                rankData.Clear();

                if (mainData == null)
                {
                    mainData = new PlayerRankData();
                }
                // Requires the shared list to hold at least one player; whoever is first at enable
                // time starts as the tracked leader.
                oldKing = playerList[0];

                // dataList[i] is the HoleData of playerList[i], and the sort below relies on that
                // pairing.
                for (int i = 0; i < playerList.Count; i++)
                {
                    dataList.Add(playerList[i].HoleData);
                }
            }
        }

        private void Update()
        {
            if (GameController.Instance.CurGameState == GameController.GameState.Playing)
            {
                CalculRank();
            }
        }

        private void CalculRank()
        {
            // Descending bubble sort that swaps both lists at the same index, so the data and
            // controller for a hole always stay at the same position.
            for (int i = 0; i < dataList.Count - 1; i++)
            {
                for (int j = 0; j < dataList.Count - 1 - i; j++)
                {
                    if (dataList[j].CurrentScore_Total < dataList[j + 1].CurrentScore_Total)
                    {
                        var holeData = dataList[j];
                        dataList[j] = dataList[j + 1];
                        dataList[j + 1] = holeData;
                        var player = playerList[j];
                        playerList[j] = playerList[j + 1];
                        playerList[j + 1] = player;
                    }
                }
            }

            //刷新王位第一的标记
            if (oldKing != playerList[0])
            {
                // The old leader's indicator is switched off before the new one's is switched on,
                // and oldKing is updated so the switch happens once per leadership change.
                oldKing.SetFirstPlaceIndicatorActive(false);
                playerList[0].SetFirstPlaceIndicatorActive(true);
                oldKing = playerList[0];
            }
            //计算玩家自己的排名
            for (int i = 0; i < dataList.Count; i++)
            {
                // Matches by name against the local player data and stops at the first hit; if no
                // name matches, mainData keeps the values from the previous frame.
                if (dataList[i].PlayerName.Equals(GarvedexGameKernel.Get<LocalDataMgr>().myPlayerData.PlayerName))
                {
                    mainData.rankID = i + 1;
                    mainData.levelScore = dataList[i].CurrentScore_Total + "";
                    mainData.playerName = dataList[i].PlayerName;
                    break;
                }
            }
            PostRank();
        }

        private void PostRank()
        {
            rankData.Clear();
            // Always reads five entries, so at least five players must be in the round.
            for (int i = 0; i < 5; i++)
            {
                PlayerRankData tempData = new PlayerRankData();
                tempData.rankID = i + 1;
                tempData.levelScore = dataList[i].CurrentScore_Total + "";
                tempData.playerName = dataList[i].PlayerName;
                tempData.isSelf = (dataList[i].PlayerName.Equals(mainData.playerName)) ? 1 : 0;

                rankData.Add(tempData);
            }
            // The self row is always appended as a sixth entry, even when the player is already in
            // the top five; the same mainData object is reused every frame.
            rankData.Add(mainData);
            GarvedexGameKernel.Get<AppFacade>().SendNotification("CHANGRANKINFO", rankData);
        }
    }
}
