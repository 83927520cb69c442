/*
 * Builds the locally controlled player hole. Awake spawns its camera from the "BlackHoles" pool
 * and adds and registers each hole component, then Start loads the data and binds every component
 * to this controller. Score and level events become UI notifications through AppFacade, and the
 * overrides forward kills, the attacker name and death to BattleRankData in Battle scenes. On
 * destroy, the components are unregistered and the camera goes back to the pool.
 */
using BlackHole.Managers;
using ZallaVexFramework;
using ZallaVexFramework.Base;
using PathologicalGames;
using QFramework;
using UnityEngine;
using UnityEngine.Events;

namespace BlackHole.Player
{
    public class PlayerHoleCtrl : BlackHoleCtrl
    {
        Transform m_SizeScaler;
        Transform m_PlayerCamera;

        PlayerMoveCtrl m_playerMoveCtrl;

        private void Awake()
        {
            m_SizeScaler = transform.Find("SizeScaler");
            // The camera must exist before PlayerLevelUpCtrl is added below, because AddComponent
            // runs that component's Awake at once and it looks the camera up by name under this
            // transform.
            SpawnCamera();

            // Movement and input live on the root; death, revive, consume and level-up live on
            // SizeScaler, the object scaled with level.
            RegisterHoleData(new HoleData());
            RegisterHoleMoveCtrl(gameObject.AddComponent<HoleMoveCtrl>());
            RegisterHoleDeathCtrl(m_SizeScaler.gameObject.AddComponent<HoleDeathCtrl>());
            RegisterHoleReviveCtrl(m_SizeScaler.gameObject.AddComponent<PlayerReviveCtrl>());
            RegisterHoleConsumeCtrl(m_SizeScaler.gameObject.AddComponent<HoleConsumeCtrl>());
            RegisterHoleLevelUpCtrl(m_SizeScaler.gameObject.AddComponent<PlayerLevelUpCtrl>());
            RegisterPlayerUICtrl(transform.Find("SizeScaler/ColliderScaleSyncHolder/HoleUI").gameObject.AddComponent<PlayerUICtrl>());

            m_playerMoveCtrl = gameObject.AddComponent<PlayerMoveCtrl>();

            BlackHoleType = BlackHoleType.Player_Local;
            gameObject.tag = "Player";
            m_SizeScaler.gameObject.tag = "Player";
        }

        private void Start()
        {
            // Data is loaded first because each LevelUpEvent subscription made in the
            // InitComponent calls runs its handler immediately with the current level data.
            HoleData.InitializeData();
            m_holeMoveCtrl.InitComponent(this);
            m_holeDeathCtrl.InitComponent(this);
            m_holeReviveCtrl.InitComponent(this);
            m_holeConsumeCtrl.InitComponent(this);
            m_holeLevelUpCtrl.InitComponent(this);
            m_playerUICtrl.InitComponent(this);
            m_playerMoveCtrl.InitComponent(this);
            RegisterEvents();

            // The hole becomes Alive only after every component is bound.
            BlackHoleState = BlackHoleState.Alive;
        }

        void SpawnCamera()
        {
            m_PlayerCamera = PoolManager.Pools["BlackHoles"].Spawn("ScaleSyncHolder_PlayerCamera", transform);
            // Copies SizeScaler's local placement so the camera holder starts aligned with the
            // scaled part.
            m_PlayerCamera.localPosition = m_SizeScaler.localPosition;
            m_PlayerCamera.localRotation = m_SizeScaler.localRotation;
            m_PlayerCamera.localScale = m_SizeScaler.localScale;
            // Gives the object the exact name PlayerLevelUpCtrl searches for.
            m_PlayerCamera.name = "ScaleSyncHolder_PlayerCamera";
        }

        private void RegisterEvents()
        {
            m_holeData.AddScoreEvent += UpdateUIScore;
            m_holeData.LevelUpEvent += OnLevelUp; // 重生時會更新大小，因此紀錄升級置於在此
        }

        private void UnregisterEvents()
        {
            m_holeData.AddScoreEvent -= UpdateUIScore;
            m_holeData.LevelUpEvent -= OnLevelUp;
        }

        private void OnLevelUp(PlayerHole currentLevelData, PlayerHole nextLevelData)
        {
            DisplayUITitle();
        }

        private void UpdateUIScore(int targetScore, int currentScore_ThisLevel, int currentScore_Total)
        {
            GarvedexGameKernel.Get<AppFacade>().SendNotification("SHOWADDSCORE", targetScore);
        }

        /// <summary>
        /// Classic scenes also get the total kill count; every scene gets this life's kill count.
        /// </summary>
        private void UpdateUIKillCount()
        {
            if (GarvedexGameKernel
                .Get<LocalDataMgr>()
                .CurLoadSceneType == SceneType.Classic)
            {
                GarvedexGameKernel.Get<AppFacade>().SendNotification("CHANGEATOTHER", HoleData.CurrentKillCount_Total);
            }
            GarvedexGameKernel.Get<AppFacade>().SendNotification("SHOWKILLSTREAKTITLE", HoleData.CurrentKillCount_ThisLife);
        }

        private void DisplayUITitle()
        {
            GarvedexGameKernel.Get<AppFacade>().SendNotification("SHOWHOLELEVELTITLE", HoleData.CurrentHoleLevel);
        }

        /// <summary>
        /// Undoes Awake in reverse order: untags, removes the input component and unregisters each
        /// hole component. The camera is despawned only while still parented here, since
        /// OnDespawned reparents it to the pool when it returns it.
        /// </summary>
        void ResumeHoleState()
        {
            gameObject.tag = "Untagged";
            Destroy(m_playerMoveCtrl);
            UnRegisterPlayerUICtrl();
            UnRegisterHoleLevelUpCtrl();
            UnRegisterHoleConsumeCtrl();
            UnRegisterHoleReviveCtrl();
            UnRegisterHoleDeathCtrl();
            UnRegisterHoleMoveCtrl();
            if (m_PlayerCamera.parent == transform)
            {
                PoolManager.Pools["BlackHoles"].Despawn(m_PlayerCamera, PoolManager.Pools["BlackHoles"].transform);
            }
        }

        /// <summary>
        /// Base bookkeeping runs first so the UI shows the updated counts; in Battle the player's
        /// kill tally in BattleRankData also rises.
        /// </summary>
        public override void AddKillCount(int killCount)
        {
            base.AddKillCount(killCount);
            UpdateUIKillCount();

            if (GarvedexGameKernel
                .Get<LocalDataMgr>()
                .CurLoadSceneType == SceneType.Battle)
            {
                BlackHole.Battle.BattleRankData.AddPlayerKill();
            }
        }

        /// <summary>
        /// In Battle the name is also passed to BattleRankData.SetKillName.
        /// </summary>
        public override void SetAttackerName(string attackerName)
        {
            base.SetAttackerName(attackerName);

            if (GarvedexGameKernel
                .Get<LocalDataMgr>()
                .CurLoadSceneType == SceneType.Battle)
            {
                BlackHole.Battle.BattleRankData.SetKillName(attackerName);
            }
        }

        /// <summary>
        /// In Battle, BattleRankData is marked with the player dead after the base death handling.
        /// </summary>
        public override void Death()
        {
            base.Death();

            if (GarvedexGameKernel
                .Get<LocalDataMgr>()
                .CurLoadSceneType == SceneType.Battle)
            {
                BlackHole.Battle.BattleRankData.IsPlayerDead = true;
            }
        }

        void OnDespawned()
        {
            UnregisterEvents();
            PoolManager.Pools["BlackHoles"].Despawn(m_PlayerCamera, PoolManager.Pools["BlackHoles"].transform);
        }

        private void OnDestroy()
        {
            ResumeHoleState();
        }
    }
}
