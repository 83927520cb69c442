/*
 * Decides whether an AI hole may consume a collider. It applies the same rules as the base class:
 * another hole must be below this hole's level and not Invincible, and a scene object must be
 * below it by consume level. In both cases the target's ground-plane bounds must fit inside the
 * hole. In addition, scene objects with the id checked below are always refused.
 */
using UnityEngine;

namespace BlackHole.Player
{
    public class EnemyAIHoleConsumeCtrl : HoleConsumeCtrl
    {
        protected override bool CheckConsumable(Collider targetCollider)
        {
            if (targetCollider.tag == "Player" || targetCollider.tag == "Enemy_AI")
            {
                // The target's controller is cached and fetched again only when the collider's
                // parent object changes.
                if (currentSceneEnemyCtrl == null || currentSceneEnemyCtrl.gameObject != targetCollider.transform.parent.gameObject)
                {
                    currentSceneEnemyCtrl = targetCollider.transform.parent.GetComponent<BlackHoleCtrl>();
                }

                currentSceneEnemyData = currentSceneEnemyCtrl.GetHoleLevelData();
                // Level is stored as a string and parsed here; the comparison is strict, so two
                // holes of equal level, for example 3 and 3, cannot eat each other.
                if (currentSceneEnemyCtrl.BlackHoleState != BlackHoleState.Invincible && m_BlackHoleCtrl.HoleData.CurrentHoleLevel > int.Parse(currentSceneEnemyData.Level))
                {
                    return CheckContainTarget(targetCollider);
                }
                return false;
            }
            else
            {
                // Same caching approach for scene objects, keyed on the collider's own object.
                if (currentSceneObjCtrl == null || currentSceneObjCtrl.gameObject != targetCollider.gameObject)
                {
                    currentSceneObjCtrl = targetCollider.GetComponent<SceneObject.ObjBase>();
                }
                    //屏蔽小电视机的吸收
                    if(currentSceneObjCtrl.GetObjectId()== "299991")
                    {
                        return false;
                    }
                // The data is refreshed on every call, and OnTriggerStay reads it for scoring
                // right after a true result.
                currentSceneObjData = currentSceneObjCtrl.GetObjectData();

                // Strictly greater: a hole at level 2 cannot consume an object whose ConsumeLevel
                // is 2.
                if (m_BlackHoleCtrl.HoleData.CurrentHoleLevel > currentSceneObjData.ConsumeLevel)
                {
                    return CheckContainTarget(targetCollider);
                }
                return false;
            }
        }
    }
}
