/*
 * Tracks one hole's level, scores and kill counts, and tells listeners when the score or the level
 * changes. InitializeData or ResetLevelData loads level data from LocalDataMgr.PlayerData, keyed
 * by the level number as a string. AddScore feeds the counters, and CheckLevelUp calls LevelUp to
 * move to the next level's data and raise the level event. In Battle scenes the step before
 * MaxHoleLevel is reversed: only scores of -1 count there, and the hole levels up when its life
 * score falls to the required value.
 */
using BlackHole.Managers;
using ZallaVexFramework.Base;
using ZallaVexFramework.Log;
using welvabex;
using QFramework;
using System;
using UnityEngine;
using UnityEngine.Events;

namespace BlackHole.Player
{
    #region Global Player Class

    [Serializable]
    public class EnemyHoleData : HoleData
    {
        /// <summary>
        /// Uses the same rules as HoleData.CheckLevelUp. Nothing happens at or above MaxHoleLevel.
        /// In Battle at level MaxHoleLevel - 1, the life score must drop to or below the next
        /// level's RequiredScore; otherwise it must reach or pass it.
        /// </summary>
        public override void CheckLevelUp()
        {
            if (CurrentHoleLevel >= GarvedexGameKernel.Get<LocalDataMgr>().MaxHoleLevel)
            {
                Debug.Log("Max Level achieved! Level: " + CurrentHoleLevel);
                return;
            }

            if (GarvedexGameKernel.Get<LocalDataMgr>().CurLoadSceneType == SceneType.Battle)
            {
                if (CurrentHoleLevel == GarvedexGameKernel.Get<LocalDataMgr>().MaxHoleLevel - 1)
                {
                    // 最終大爆炸機制
                    if (CurrentScore_ThisLife <= NextHoleLevelData.RequiredScore) // 吃到負分
                    {
                        LevelUp();
                    }
                }
                else if (CurrentScore_ThisLife >= NextHoleLevelData.RequiredScore) // 正常升級
                {
                    LevelUp();
                }
            }
            else if (CurrentScore_ThisLife >= NextHoleLevelData.RequiredScore) // 正常升級
            {
                LevelUp();
            }
        }
    }

    [Serializable]
    public class HoleData
    {
        /// <summary>
        /// Backing delegates: the score delegate gets the added score, the level score and the
        /// total; the level delegate gets the current and the next level data.
        /// </summary>
        UnityAction<int, int, int> m_addScoreEvent;
        UnityAction<PlayerHole, PlayerHole> m_levelUpEvent;

        public Skins_BlackHole CurrentSkinData { get; protected set; }
        public PlayerHole CurrentHoleData { get; private set; }
        public PlayerHole NextHoleLevelData { get; private set; }
        public int CurrentHoleLevel { get; private set; }
        public float CurrentHoleSpeed { get; private set; }
        public EntryptInt CurrentScore_Total { get; private set; }
        public EntryptInt CurrentScore_ThisLife { get; private set; }
        public EntryptInt CurrentScore_ThisLevel { get; private set; }
        public EntryptInt CurrentKillCount_ThisLife { get; private set; }
        public EntryptInt CurrentKillCount_Total { get; private set; }
        public string PlayerName { get; private set; }
        public string AttackerName { get; private set; }

        /// <summary>
        /// ResetLevelData runs first and already fires the level event, then the totals are
        /// cleared. The skin is looked up in LocalDataMgr.SkinData by the server's CurrentSkinID.
        /// </summary>
        public virtual void InitializeData()
        {
            ResetLevelData();
            SetAttackerName("Attacker Name");
            CurrentScore_Total = 0;
            CurrentKillCount_Total = 0;
            CurrentSkinData = GarvedexGameKernel
                .Get<LocalDataMgr>()
                .SkinData[GarvedexGameKernel
                .Get<ServerDataMgr>()
                .CurrentSkinID];
        }

        /// <summary>
        /// Always starts over from the "1" entry of PlayerData and reads the level number from its
        /// Level string; the next level is the entry for that number plus one, so "1" leads to key
        /// "2". Life and level counters are cleared but totals are kept, and the event lets
        /// listeners return size and speed to this level.
        /// </summary>
        public virtual void ResetLevelData()
        {
            CurrentHoleData = GarvedexGameKernel
                .Get<LocalDataMgr>()
                .PlayerData["1"];
            CurrentHoleLevel = int.Parse(CurrentHoleData.Level);
            NextHoleLevelData = GarvedexGameKernel
                .Get<LocalDataMgr>()
                .PlayerData[(CurrentHoleLevel + 1).ToString()];
            CurrentScore_ThisLife = 0;
            CurrentScore_ThisLevel = 0;
            CurrentKillCount_ThisLife = 0;

            m_levelUpEvent?.Invoke(CurrentHoleData, NextHoleLevelData);
        }

        public virtual void ResetKillCount()
        {
            CurrentKillCount_ThisLife = 0;
        }

        public virtual void SetHoleName(string holeName)
        {
            PlayerName = holeName;
        }

        public virtual void SetAttackerName(string attackerName)
        {
            AttackerName = attackerName;
        }

        /// <summary>
        /// The total always grows. In Battle, the life score grows only below MaxHoleLevel - 1; at
        /// that level only a score of exactly -1 is counted, so the life score can only fall there.
        /// </summary>
        public virtual void AddScore(int targetScore)
        {
            CurrentScore_Total += targetScore;

            if (GarvedexGameKernel.Get<LocalDataMgr>().CurLoadSceneType == SceneType.Battle)
            {
                if (CurrentHoleLevel < GarvedexGameKernel.Get<LocalDataMgr>().MaxHoleLevel - 1)
                {
                    CurrentScore_ThisLife += targetScore;
                }
                else if (CurrentHoleLevel == GarvedexGameKernel.Get<LocalDataMgr>().MaxHoleLevel - 1 && targetScore == -1)
                {
                    CurrentScore_ThisLife += targetScore;
                }
            }
            else
            {
                CurrentScore_ThisLife += targetScore; // 一般地圖每個人的分數一定一樣，因此這樣寫是可以的
            }

            // Once LevelUp reaches MaxHoleLevel it stops loading a new next level, so current and
            // next hold the same data and the level score stops changing.
            if (CurrentHoleData != NextHoleLevelData)
            {
                CurrentScore_ThisLevel += targetScore;
            }
            m_addScoreEvent?.Invoke(targetScore, CurrentScore_ThisLevel, CurrentScore_Total);
        }

        /// <summary>
        /// In Battle this also lowers the remaining-hole count in BattleRankData.
        /// </summary>
        public virtual void AddKillCount(int kills)
        {
            CurrentKillCount_Total += kills;
            CurrentKillCount_ThisLife += kills;

            if (GarvedexGameKernel
                .Get<LocalDataMgr>()
                .CurLoadSceneType == SceneType.Battle)
            {
                BlackHole.Battle.BattleRankData.ReducePlayer(); // 偵測到我死掉，剩餘大洞數 - 1
            }
        }

        /// <summary>
        /// A single call levels up at most once, so a score jump past several RequiredScore values
        /// needs more calls.
        /// </summary>
        public virtual void CheckLevelUp()
        {
            if (CurrentHoleLevel >= GarvedexGameKernel.Get<LocalDataMgr>().MaxHoleLevel)
            {
                Debug.Log("Max Level achieved! Level: " + CurrentHoleLevel);
                return;
            }

            if (GarvedexGameKernel.Get<LocalDataMgr>().CurLoadSceneType == SceneType.Battle)
            {
                // Example: if the next RequiredScore were -3, LevelUp has set the life score to 0
                // on reaching this level, and three scores of -1 bring it to -3, which passes this
                // test.
                if (CurrentHoleLevel == GarvedexGameKernel.Get<LocalDataMgr>().MaxHoleLevel - 1)
                {
                    // 最終大爆炸機制
                    if (CurrentScore_ThisLife <= NextHoleLevelData.RequiredScore) // 吃到負分 升級
                    {
                        LevelUp();
                    }
                }
                else if (CurrentScore_ThisLife >= NextHoleLevelData.RequiredScore) // 正常升級 升級
                {
                    LevelUp();
                }
            }
            else if (CurrentScore_ThisLife >= NextHoleLevelData.RequiredScore) // 正常升級
            {
                LevelUp();
            }
        }

        /// <summary>
        /// Promotes to the stored next level and clears the level score. Reaching MaxHoleLevel - 1
        /// in Battle also zeroes the life score, so the final countdown starts from 0. The next
        /// level is loaded only while below MaxHoleLevel; the event fires in both cases.
        /// </summary>
        protected virtual void LevelUp()
        {
            CurrentHoleLevel++;
            CurrentHoleData = NextHoleLevelData;
            CurrentScore_ThisLevel = 0;
            if (GarvedexGameKernel.Get<LocalDataMgr>().CurLoadSceneType == SceneType.Battle
                && CurrentHoleLevel == GarvedexGameKernel.Get<LocalDataMgr>().MaxHoleLevel - 1)
            {
                CurrentScore_ThisLife = 0;
            }

            if (CurrentHoleLevel < GarvedexGameKernel.Get<LocalDataMgr>().MaxHoleLevel)
            {
                NextHoleLevelData = GarvedexGameKernel
                    .Get<LocalDataMgr>()
                    .PlayerData[(CurrentHoleLevel + 1).ToString()];
                DebugerExtension.Log(this, $"Current holeLevel: {CurrentHoleLevel}." +
                    $" Next level requiredScore: {NextHoleLevelData.RequiredScore}");
            }
            m_levelUpEvent?.Invoke(CurrentHoleData, NextHoleLevelData);
        }

        public event UnityAction<int, int, int> AddScoreEvent
        {
            add
            {
                m_addScoreEvent += value;
            }
            remove
            {
                m_addScoreEvent -= value;
            }
        }

        /// <summary>
        /// The add accessor calls the new handler right away with the current data, so a subscriber
        /// gets its starting state at once. InitializeData or ResetLevelData therefore has to run
        /// before anyone subscribes.
        /// </summary>
        public event UnityAction<PlayerHole, PlayerHole> LevelUpEvent // 初始化先調用
        {
            add
            {
                m_levelUpEvent += value;
                value(CurrentHoleData, NextHoleLevelData);
            }
            remove
            {
                m_levelUpEvent -= value;
            }
        }
    }

    #endregion Global Player Class
}
