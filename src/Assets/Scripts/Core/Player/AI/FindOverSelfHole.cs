/*
 * Sets the nearest higher-level hole in range as the enemy to flee. It fails, leaving the enemy
 * null, when there is none.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace BlackHole.Player
{
    /// <summary>
    /// 范围内找比自己大的黑洞（最近的一个）
    /// </summary>
    public class FindOverSelfHole : EnemyAITask
    {
        public override TaskStatus OnUpdate()
        {
            m_AICtrl.m_TargetEnemy = NearestHole(hole => hole.HoleData.CurrentHoleLevel > SelfLevel);
            return m_AICtrl.m_TargetEnemy != null ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
