/*
 * Watches a battle round each frame and settles it once. While the main player lives, it pushes
 * kill and remaining-player counts to the UI, counts holes near the top level to schedule a buff,
 * and declares a win when one player remains. Once the player is dead it declares a loss instead.
 * Settling opens the win or fail window, sends rank and experience notifications, adds the rank's
 * settlement points to the stored score and submits it, then checks skin unlocks. isEnd allows one
 * settlement per round, and isBuff allows one buff.
 */
using BlackHole.Managers;
using BlackHole.Player;
using ZallaVexFramework.Base;
using welvabex;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using QFramework;

namespace BlackHole.Battle {
    public class BattleRankManager : MonoBehaviour {
        List<BlackHoleCtrl> holeList;
        bool isBuff;
        bool isEnd;

        void Start() {
            // holeList keeps the list BattleRankData holds at Start, so a later reassignment there
            // is not seen here.
            BattleRankData.mainPlayer = GarvedexGameKernel.Get<LocalDataMgr>().myPlayerCtrl;
            holeList = BattleRankData.SingleRoundPlayers;
            isBuff = false;
            isEnd = false;
            BattleRankData.IsBuffSpawn = false;
            BattleRankData.IsPlayerDead = false;
        }

        void Update() {
            if (!isEnd) {
                if (!BattleRankData.IsPlayerDead) {
                    GarvedexGameKernel.Get<AppFacade>().SendNotification("CHANGEPLAYERKILL", BattleRankData.GetPlayerKill());
                    GarvedexGameKernel.Get<AppFacade>().SendNotification("CHANGELASTHOLE", BattleRankData.GetPlayerCount());

                    // A hole counts when its level is at least MaxHoleLevel - 1; with MaxHoleLevel
                    // 5, holes at levels 4 and 5 count.
                    for (int i = 0; i < holeList.Count; i++) {
                        if (holeList[i].HoleData.CurrentHoleLevel < GarvedexGameKernel.Get<LocalDataMgr>().MaxHoleLevel - 1) {
                            continue;
                        } else {
                            BattleRankData.BigHoleCount += 1;
                        }
                    }
                    // Two or more such holes start the 15-second buff timer, and isBuff makes that
                    // happen only once.
                    if (BattleRankData.BigHoleCount >= 2 && !isBuff) {
                        isBuff = true;

                        StartCoroutine(BornBuff());
                    }
                    // Reset every frame, so the buff needs two qualifying holes in the same frame
                    // rather than a total built up over frames.
                    BattleRankData.BigHoleCount = 0;

                    // One player left means the main player is the survivor, so the rank is 1.
                    if (BattleRankData.GetPlayerCount() == 1) {
                        isEnd = true;
                        GarvedexGameKernel.Get<LocalDataMgr>().BattleTypeCount += 1;
                        GarvedexGameKernel.Get<LocalDataMgr>().RoundRankIdx = BattleRankData.GetPlayerCount();
                        UIManager.Instance.OpenUIWindow<BattleWinEndView>();
                        GarvedexGameKernel.Get<AppFacade>().SendNotification("CHANGEPLAYEREXP", BattleRankData.GetPlayerExp(BattleRankData.GetPlayerCount()));
                        GarvedexGameKernel.Get<AppFacade>().SendNotification("CHANGEPLAYERRANK", BattleRankData.GetPlayerCount());
                        // Adds the rank's Integral to the stored score; Integral 30 with a stored
                        // "120" submits "150". int.Parse throws if the stored text is not a
                        // number.
                        int score = Tools.JsonTools.LoadJsonData<GameSettlement_Survival>(GarvedexGameKernel.Get<LocalDataMgr>().RoundRankIdx.ToString()).Integral;
                        if (!string.IsNullOrEmpty(Global.GameRank.getSelfRankScore())) {
                            score += int.Parse(Global.GameRank.getSelfRankScore());
                        }
                        Global.GameRank.SubmitRankScore(score + string.Empty, delegate (int retcode) {

                        });
                        GameController.Instance.CheckSkinUnlock();
                    }
                } else {
                    // On a loss the rank is the remaining count plus one; a count of 4 gives rank
                    // 5 and reads settlement record "5".
                    isEnd = true;
                    GarvedexGameKernel.Get<LocalDataMgr>().BattleTypeCount += 1;
                    GarvedexGameKernel.Get<LocalDataMgr>().RoundRankIdx = BattleRankData.GetPlayerCount() + 1;
                    UIManager.Instance.OpenUIWindow<BattleFailEndView>();
                    GarvedexGameKernel.Get<AppFacade>().SendNotification("CHANGEKILLNAME", BattleRankData.GetKillName());
                    GarvedexGameKernel.Get<AppFacade>().SendNotification("CHANGEPLAYERRANK", BattleRankData.GetPlayerCount() + 1);
                    GarvedexGameKernel.Get<AppFacade>().SendNotification("CHANGEPLAYEREXP", BattleRankData.GetPlayerExp(BattleRankData.GetPlayerCount() + 1));
                    int score = Tools.JsonTools.LoadJsonData<GameSettlement_Survival>(GarvedexGameKernel.Get<LocalDataMgr>().RoundRankIdx.ToString()).Integral;
                    if (!string.IsNullOrEmpty(Global.GameRank.getSelfRankScore())) {
                        score += int.Parse(Global.GameRank.getSelfRankScore());
                    }
                    // The result code is ignored here as in the win branch.
                    Global.GameRank.SubmitRankScore(score + string.Empty, delegate (int retcode) {

                    });
                    GameController.Instance.CheckSkinUnlock();
                }
            }
        }

        IEnumerator BornBuff() {
            // BattleRankData.BuffObj must be assigned by the time this wait ends, or the call
            // below throws.
            yield return new WaitForSeconds(15.0f);
            BattleRankData.IsBuffSpawn = true;
            BattleRankData.BuffObj.EvolveToBuff();
        }
    }
}
