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
            m_AICtrl.m_TargetEnemy = null;
            float minDis = float.MaxValue;
            foreach (BlackHoleCtrl hole in m_AICtrl.sharedBlackHoles)
            {
                float dis = Distance(hole.transform.position);
                if (hole.BlackHoleState == BlackHoleState.Alive && hole.HoleData.CurrentHoleLevel < SelfLevel && dis < minDis)
                {
                    minDis = dis;
                    m_AICtrl.m_TargetEnemy = hole;
                }
            }
            if (m_AICtrl.m_TargetEnemy == null)
            {
                return TaskStatus.Failure;
            }
            m_AICtrl.m_TargetEat = null;
            return TaskStatus.Success;
        }
    }
}
