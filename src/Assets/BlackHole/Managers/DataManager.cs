/*
 * Holds per-round score, experience and rank values in a singleton shared by the managers.
 * ResetRoundData and ResetTotalScore clear only SceneObjsScorCount; TotalScore_SingleRound is
 * zeroed in GameController.OnRestartGame instead.
 */
using QFramework;
using System.Collections.Generic;

namespace BlackHole.Managers
{
    public class DataManager : Singleton<DataManager>
    {
        private DataManager()
        {        
        }

        public int TotalScore_SingleRound { get; set; }
        public int Exp_SingleRound { get; set; }
        public int SceneObjsScorCount { get; set; }
        public List<PlayerRankData> PlayerRankData { get; set; }
        public int HighestRank_SingleRound { get; set; }


        public override void OnSingletonInit()
        {
            base.OnSingletonInit();
        }

        public void ResetTotalScore()
        {
            SceneObjsScorCount = 0;
        }

        public void ResetRoundData()
        {
            ResetTotalScore();
        }
    }
}
