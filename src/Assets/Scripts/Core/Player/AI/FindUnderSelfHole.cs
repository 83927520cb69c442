/*
 * Sets the nearest alive hole in range with a lower level as the enemy to chase.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace BlackHole.Player
{
    /// <summary>
    /// 范围内找比自己小、可以吞的黑洞（最近的一个）
    /// </summary>
    public class FindUnderSelfHole : EnemyAITask
    {
        public override TaskStatus OnUpdate()
        {
            m_AICtrl.m_TargetEnemy = NearestHole(hole => hole.BlackHoleState == BlackHoleState.Alive && hole.HoleData.CurrentHoleLevel < SelfLevel);
            if (m_AICtrl.m_TargetEnemy == null)
            {
                return TaskStatus.Failure;
            }
            // Clearing the eat target makes MoveToTarget follow the enemy.
            m_AICtrl.m_TargetEat = null;
            return TaskStatus.Success;
        }
    }
}
