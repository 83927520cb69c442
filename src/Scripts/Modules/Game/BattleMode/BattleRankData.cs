/*
 * Static store for one battle round: remaining players, the player's kills, the killer's name, the
 * count of top-level holes, the buff object and the main player. Because it is static,
 * BattleRankManager, BattleCtrl and the car spawner all share it. Its values carry over into the
 * next round unless they are reset or reassigned.
 */
using BlackHole.Player;
using BlackHole.SceneObject;
using System.Collections.Generic;

namespace BlackHole.Battle {
    public class BattleRankData {
        static List<BlackHoleCtrl> singleRoundPlayers = null;

        public static bool IsBuffSpawn { get; set; }
        public static bool IsPlayerDead { get; set; }
        /// <summary>
        /// Assigning the list also sets the remaining-player count to its size; a null value throws
        /// at value.Count.
        /// </summary>
        public static List<BlackHoleCtrl> SingleRoundPlayers {
            get { return singleRoundPlayers; }
            set {
                singleRoundPlayers = value;
                LastPlayerCount = value.Count;
            }
        }

        
        public static int BigHoleCount {
            get;
            set;
        }

        public static Obj_BattleModeBuff BuffObj {
            get;
            set;
        }
        public static BlackHoleCtrl mainPlayer {
            get;
            set;
        }
        static int LastPlayerCount {
            get;
            set;
        }
        static int PlayerKillCount {
            get;
            set;
        }
        static string KillName {
            get;
            set;
        }

        /// <summary>
        /// Clears the list in place instead of replacing it, so anyone holding the same list, such
        /// as BattleRankManager's holeList, sees it empty. This throws if the list was never
        /// assigned.
        /// </summary>
        public static void ResetRankData() {
            SingleRoundPlayers.Clear();
            KillName = string.Empty;
            PlayerKillCount = 0;
            LastPlayerCount = 0;
            BigHoleCount = 0;
        }

        /// <summary>
        /// Nothing here stops the count from going below zero.
        /// </summary>
        public static void ReducePlayer() {
            LastPlayerCount--;
        }


        public static int GetPlayerCount() {
            return LastPlayerCount;
        }

        public static void AddPlayerKill() {
            PlayerKillCount++;
        }

        public static int GetPlayerKill() {
            return PlayerKillCount;
        }

        public static void SetKillName(string name) {
            KillName = name;
        }

        public static string GetKillName() {
            return KillName;
        }

        /// <summary>
        /// Loads the settlement record whose key is the rank as text and returns its Integral; rank
        /// 1 reads record "1".
        /// </summary>
        public static int GetPlayerExp(int rankId) {
            GameSettlement_Survival gss = Tools.JsonTools.LoadJsonData<GameSettlement_Survival>(rankId.ToString());
            return gss.Integral;
        }
    }
}
