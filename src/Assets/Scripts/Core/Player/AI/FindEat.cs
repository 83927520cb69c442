/*
 * Picks the nearest prop in range that this hole can swallow as the eat target. It fails when
 * there is none.
 */
using BehaviorDesigner.Runtime.Tasks;
using BlackHole.SceneObject;
using UnityEngine;

namespace BlackHole.Player
{
    /// <summary>
    /// 范围内找自己能吞的最近物体（不吞大逃杀的Buff）
    /// </summary>
    public class FindEat : EnemyAITask
    {
        public override TaskStatus OnUpdate()
        {
            m_AICtrl.m_TargetEat = null;
            float minDis = float.MaxValue;
            foreach (Transform objTrans in m_AICtrl.sharedObjBases)
            {
                ObjBase obj = objTrans.GetComponent<ObjBase>();
                Props data = obj.GetObjectData();
                float dis = Distance(objTrans.position);
                // The hole's level must be strictly above the prop's ConsumeLevel: level 3 can eat
                // ConsumeLevel 2 but not 3. The prop must also be tagged Consumable and must not
                // have the id excluded here.
                if (data != null && obj.GetObjectId() != "299991" && obj.tag == "Consumable" && SelfLevel > data.ConsumeLevel && dis < minDis)
                {
                    minDis = dis;
                    m_AICtrl.m_TargetEat = objTrans;
                }
            }
            if (m_AICtrl.m_TargetEat == null)
            {
                return TaskStatus.Failure;
            }
            // Clearing the enemy makes MoveToTarget walk to the prop instead of chasing a hole.
            m_AICtrl.m_TargetEnemy = null;
            return TaskStatus.Success;
        }
    }
}
