/*
 * Shares the current round's hole list statically between the classic controller and the rank
 * manager; ResetRankData empties the list and then sets it to null.
 */
using System.Collections.Generic;
using BlackHole.Player;
using UnityEngine;

namespace BlackHole.Classic
{
    public class ClassicRankData
    {
        public static List<BlackHoleCtrl> SingleRoundPlayers { get; set; }

        public static void ResetRankData()
        {
            SingleRoundPlayers.Clear();
            SingleRoundPlayers = null;
        }
    }
}
