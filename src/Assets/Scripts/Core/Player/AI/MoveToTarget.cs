/*
 * Moves toward the current target. If an enemy hole was chosen, it follows that hole for one hop's
 * time. Otherwise it hops toward the eat target. After a catch, FindCount is reset so the search
 * range shrinks back.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BlackHole.Player
{
    /// <summary>
    /// 追比自己小的黑洞，否则走向要吞的物体；吞到后检测范围复原
    /// </summary>
    public class MoveToTarget : EnemyAITask
    {
        private BlackHoleCtrl m_Enemy;
        private Transform m_Eat;
        private float m_EndTime;

        public override void OnStart()
        {
            m_Enemy = m_AICtrl.m_TargetEnemy;
            m_Eat = m_AICtrl.m_TargetEat;
            // The chase runs for HopTime and then succeeds, so the tree can decide again.
            m_EndTime = Time.time + HopTime;
            if (m_Enemy == null && m_Eat != null)
            {
                MoveHop(m_Eat.position - transform.position, Distance(m_Eat.position));
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (m_Enemy != null)
            {
                // The enemy is dead, so the chase counts as won and the range resets.
                if (m_Enemy.BlackHoleState == BlackHoleState.Dead)
                {
                    m_AICtrl.FindCount = 0;
                    return TaskStatus.Success;
                }
                // The chase is given up if the enemy is no longer alive or has caught up in level.
                if (!CanAct || m_Enemy.BlackHoleState != BlackHoleState.Alive || m_Enemy.HoleData.CurrentHoleLevel >= SelfLevel)
                {
                    return TaskStatus.Failure;
                }
                m_MoveCtrl.OnFollowHole(m_Enemy.transform);
                return Time.time < m_EndTime ? TaskStatus.Running : TaskStatus.Success;
            }
            if (m_Eat == null)
            {
                return TaskStatus.Failure;
            }
            TaskStatus status = HopStatus();
            // Once the prop has lost its Consumable tag it has been taken, so the range resets.
            if (status == TaskStatus.Success && m_Eat.tag != "Consumable")
            {
                m_AICtrl.FindCount = 0;
            }
            return status;
        }
    }
}
