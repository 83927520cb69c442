/*
 * Base for the enemy holes' behavior-tree tasks. On awake it fetches the hole's AI controller and
 * move controller, and it gives subclasses shared checks, range maths and movement.
 * GenerateDetectionRange and the Find tasks write the shared lists, targets and FindCount on
 * EnemyAIHoleCtrl, and later tasks read them. Movement happens in short hops: MoveHop starts one,
 * and HopStatus reports Running until the move callback fires or the time limit passes.
 */
using BehaviorDesigner.Runtime.Tasks;
using BlackHole.Battle;
using BlackHole.Classic;
using BlackHole.Managers;
using System.Collections.Generic;
using ZallaVexFramework.Base;
using UnityEngine;

namespace BlackHole.Player
{
    /// <summary>
    /// AI行为树任务的基类：取得AI黑洞的控制器与移动控制
    /// </summary>
    public abstract class EnemyAITask : Action
    {
        /// <summary>
        /// The search radius grows by this much for each step of FindCount.
        /// </summary>
        protected const float BaseRange = 5f;
        /// <summary>
        /// Upper limit for FindCount, so the range stops growing.
        /// </summary>
        protected const int MaxFindCount = 40;
        protected const float HopTime = 0.5f;
        /// <summary>
        /// Hop targets are clamped to ±210 on x and z.
        /// </summary>
        protected const float WorldBoundary = 210f;

        protected EnemyAIHoleCtrl m_AICtrl;
        protected HoleMoveCtrl m_MoveCtrl;
        private bool m_HopDone;
        private float m_HopEndTime;

        public override void OnAwake()
        {
            m_AICtrl = GetComponent<EnemyAIHoleCtrl>();
            m_MoveCtrl = GetComponent<HoleMoveCtrl>();
        }

        protected bool CanAct
        {
            get
            {
                // A task that checks this fails when the round isn't playing, the hole is dead or
                // its speed is zero.
                return GameController.Instance.CurGameState == GameController.GameState.Playing
                    && m_AICtrl.BlackHoleState != BlackHoleState.Dead && m_MoveCtrl.Speed > 0;
            }
        }

        protected int SelfLevel
        {
            get { return m_AICtrl.HoleData.CurrentHoleLevel; }
        }

        protected float GetCheckRange(int findCount)
        {
            // For example, FindCount 0 with radius 2 gives 5·1+2 = 7, and FindCount 40 gives 205
            // plus the radius.
            return BaseRange * (findCount + 1) + m_AICtrl.HoleData.CurrentHoleData.Radius;
        }

        protected static List<BlackHoleCtrl> GetSceneHoles()
        {
            // Battle scenes use the battle ranking's players. Every other scene type uses the
            // classic ranking's players.
            if (GarvedexGameKernel.Get<LocalDataMgr>().CurLoadSceneType == SceneType.Battle)
            {
                return BattleRankData.SingleRoundPlayers;
            }
            return ClassicRankData.SingleRoundPlayers;
        }

        protected float Distance(Vector3 pos)
        {
            // Distance is measured on the ground plane only; height is ignored.
            return Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(pos.x, pos.z));
        }

        /// <summary>
        /// 范围内最近的、符合条件的黑洞
        /// </summary>
        protected BlackHoleCtrl NearestHole(System.Func<BlackHoleCtrl, bool> match)
        {
            BlackHoleCtrl nearest = null;
            float minDis = float.MaxValue;
            // Searches only the holes GenerateDetectionRange put in range. Because the test is
            // strict, a tie keeps the hole found first.
            foreach (BlackHoleCtrl hole in m_AICtrl.sharedBlackHoles)
            {
                float dis = Distance(hole.transform.position);
                if (match(hole) && dis < minDis)
                {
                    minDis = dis;
                    nearest = hole;
                }
            }
            return nearest;
        }

        /// <summary>
        /// 朝方向移动一小段（HopTime秒的路程），结束后重新判断
        /// </summary>
        protected void MoveHop(Vector3 dir, float maxDis)
        {
            dir.y = 0;
            // The hop length is the shorter of maxDis and half a second of travel. At speed 10
            // that is 5 units.
            float dis = Mathf.Min(maxDis, m_MoveCtrl.Speed * HopTime);
            Vector3 target = transform.position + dir.normalized * dis;
            target.x = Mathf.Clamp(target.x, -WorldBoundary, WorldBoundary);
            target.z = Mathf.Clamp(target.z, -WorldBoundary, WorldBoundary);
            // Measured again after clamping, because at the border the real step can shrink to
            // almost nothing.
            dis = Distance(target);
            // A step under 0.01 counts as already finished, and no move is started.
            m_HopDone = dis < 0.01f;
            // The extra half second lets a stalled move still end the task.
            m_HopEndTime = Time.time + HopTime + 0.5f;
            if (!m_HopDone)
            {
                m_MoveCtrl.OnHoleMoveAI(target, dis, () => m_HopDone = true);
            }
        }

        protected TaskStatus HopStatus()
        {
            return m_HopDone || Time.time > m_HopEndTime ? TaskStatus.Success : TaskStatus.Running;
        }
    }
}
