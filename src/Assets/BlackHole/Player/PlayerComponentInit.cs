/*
 * Holds a player hole's components and data as public fields; Awake does nothing.
 */
using UnityEngine;

namespace BlackHole.Player
{
    public class PlayerComponentInit : MonoBehaviour
    {
        public HoleMoveCtrl holeMoveCtrl;
        public HoleConsumeCtrl holeConsumeCtrl;
        public PlayerHoleCtrl playerHoleCtrl;
        public HoleLevelUpCtrl holeLevelUpCtrl;
        public HoleDeathCtrl holeDeathCtrl;
        public HoleReviveCtrl holeReviveCtrl;
        public HoleSkinCtrl holeSkinCtrl;
        public PlayerUICtrl holeUICtrl;
        public HoleData playerHoleData;

        private void Awake()
        {
        }
    }
}
