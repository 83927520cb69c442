/*
 * Moves one hop straight away from the target enemy and succeeds when the hop ends. It resets
 * FindCount, so the next pass searches the smallest range again.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BlackHole.Player
{
    /// <summary>
    /// 远离比自己大的黑洞
    /// </summary>
    public class EscapeHole : EnemyAITask
    {
        public override void OnStart()
        {
            m_AICtrl.FindCount = 0;
            Vector3 away = transform.position - m_AICtrl.m_TargetEnemy.transform.position;
            away.y = 0;
            // If both holes stand on the same spot there is no direction to flee, so a random one
            // is used.
            if (away.sqrMagnitude < 0.01f)
            {
                away = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
            }
            MoveHop(away, float.MaxValue);
        }

        public override TaskStatus OnUpdate()
        {
            return HopStatus();
        }
    }
}
