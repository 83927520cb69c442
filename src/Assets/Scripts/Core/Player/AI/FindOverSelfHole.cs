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
            m_AICtrl.m_TargetEnemy = null;
            float minDis = float.MaxValue;
            foreach (BlackHoleCtrl hole in m_AICtrl.sharedBlackHoles)
            {
                float dis = Distance(hole.transform.position);
                if (hole.HoleData.CurrentHoleLevel > SelfLevel && dis < minDis)
                {
                    minDis = dis;
                    m_AICtrl.m_TargetEnemy = hole;
                }
            }
            return m_AICtrl.m_TargetEnemy != null ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
