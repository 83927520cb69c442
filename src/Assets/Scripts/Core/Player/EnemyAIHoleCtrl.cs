/*
 * Assembles an AI-controlled hole. Awake creates its data, adds the move part to the root and the
 * remaining parts to the SizeScaler child (the UI part goes on the HoleUI child), and tags both
 * objects "Enemy_AI". It also schedules a behavior tree to be attached after a delay. Start
 * initializes the data, passes this controller to every part and marks the hole as an alive AI.
 * OnDestroy removes the parts in the reverse of their Awake order.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using ZallaVexFramework.Base;
using BlackHole.Global;
using QFramework;
using ZallaVexFramework.Timer;
using BehaviorDesigner.Runtime;

namespace BlackHole.Player
{
    public class EnemyAIHoleCtrl : BlackHoleCtrl
    {
        private EnemyAIMoveCtrl m_EnemyAIMoveCtrl;
        private Transform m_SizeScaler;
		public BehaviorTree m_bt;
        public ExternalBehavior m_eb;
        public List<Transform> sharedObjBases;
        public List<BlackHoleCtrl> sharedBlackHoles;
        public BlackHoleCtrl m_TargetEnemy;
        public Transform m_TargetEat;
        public int FindCount = 0;
        public float CheckRange = 5f;
        private void Awake()
        {
            // A child named "SizeScaler" must exist; otherwise Find returns null and the
            // AddComponent calls below throw.
            m_SizeScaler = transform.Find("SizeScaler");
            RegisterHoleData(new EnemyHoleData());
            RegisterHoleMoveCtrl(gameObject.AddComponent<HoleMoveCtrl>());
            RegisterHoleDeathCtrl(m_SizeScaler.gameObject.AddComponent<HoleDeathCtrl>());
            RegisterHoleReviveCtrl(m_SizeScaler.gameObject.AddComponent<HoleReviveCtrl>());
            RegisterHoleConsumeCtrl(m_SizeScaler.gameObject.AddComponent<EnemyAIHoleConsumeCtrl>());
            RegisterHoleLevelUpCtrl(m_SizeScaler.gameObject.AddComponent<HoleLevelUpCtrl>());
            RegisterPlayerUICtrl(transform.Find("SizeScaler/ColliderScaleSyncHolder/HoleUI").gameObject.AddComponent<PlayerUICtrl>());
            m_EnemyAIMoveCtrl = gameObject.AddComponent<EnemyAIMoveCtrl>();

            // Consume checks identify holes by this tag. SizeScaler is tagged too, because a hit
            // collider's parent is used to find this controller.
            gameObject.tag = "Enemy_AI";
            m_SizeScaler.gameObject.tag = "Enemy_AI";

            // The timer key includes this instance's hash code so that each AI schedules its own
            // task; the behavior tree asset is loaded from Resources once the delay ends.
            TimerTaskManager.CreateUnityTimeTask("Add" + GetHashCode(), () =>
            {
                m_bt = gameObject.AddComponent<BehaviorTree>();
                m_eb = Resources.Load("BehaviorDesigner/BlackHoleAI") as ExternalBehavior;
                m_bt.ExternalBehavior = m_eb;
            }, delayTime: 4);
        }

        private void Start()
        {
            // Runs after Awake has registered every part, so each InitComponent call below
            // receives this fully assembled controller.
            HoleData.InitializeData();

            m_holeMoveCtrl.InitComponent(this);
            m_holeDeathCtrl.InitComponent(this);
            m_holeReviveCtrl.InitComponent(this);
            m_holeConsumeCtrl.InitComponent(this);
            m_holeLevelUpCtrl.InitComponent(this);
            m_playerUICtrl.InitComponent(this);
            m_EnemyAIMoveCtrl.InitComponent(this);

            RegisterEvents();

            BlackHoleType = BlackHoleType.AI;
            BlackHoleState = BlackHoleState.Alive;
        }

        private void RegisterEvents()
        {
        }

        private void UnregisterEvents()
        {
        }


        private void ResumeHoleState()
        {
            // Clears the root tag so that consume checks stop treating this object as a hole while
            // it is being torn down.
            gameObject.tag = "Untagged";     
            Destroy(m_EnemyAIMoveCtrl);
            UnRegisterPlayerUICtrl();
            UnRegisterHoleLevelUpCtrl();
            UnRegisterHoleConsumeCtrl();
            UnRegisterHoleReviveCtrl();
            UnRegisterHoleDeathCtrl();
            UnRegisterHoleMoveCtrl();
        }

        private void OnDestroy()
        {
            ResumeHoleState();
        }
    }
}
