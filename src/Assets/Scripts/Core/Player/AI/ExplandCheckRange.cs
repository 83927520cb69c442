/*
 * Widens the next search by one step, up to MaxFindCount, and clears both targets. It always
 * succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace BlackHole.Player
{
    /// <summary>
    /// 范围内什么都没找到：扩大检测范围
    /// </summary>
    public class ExplandCheckRange : EnemyAITask
    {
        public override TaskStatus OnUpdate()
        {
            if (m_AICtrl.FindCount < MaxFindCount)
            {
                m_AICtrl.FindCount++;
            }
            m_AICtrl.CheckRange = GetCheckRange(m_AICtrl.FindCount);
            m_AICtrl.m_TargetEat = null;
            m_AICtrl.m_TargetEnemy = null;
            return TaskStatus.Success;
        }
    }
}
