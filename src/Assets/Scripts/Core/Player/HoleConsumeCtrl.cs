/*
 * Consumes whatever a hole's trigger overlaps. This happens only while the game is Playing and the
 * hole is not Dead. Colliders tagged "Consumable" are pulled in and scored. Colliders tagged as
 * holes are killed, and the kill and score are credited to this hole. CheckConsumable decides
 * eligibility and also fills the currentScene* fields, which OnTriggerStay reads right after a
 * true result, so the check must run before those reads.
 */
using BlackHole.SceneObject;
using ZallaVexFramework.Timer;
using UnityEngine;
using DG.Tweening;
using ZallaVexFramework.Log;
using ZallaVexFramework.Base;
using BlackHole.Global;
using welvabex;
using QFramework;
using BlackHole.Managers;

namespace BlackHole.Player
{
    public class HoleConsumeCtrl : MonoBehaviour,IComponent
    {
        /// <summary>
        /// Per-target caches that CheckConsumable overwrites for the collider most recently
        /// checked.
        /// </summary>
        protected Props currentSceneObjData;
        protected PlayerHole currentSceneEnemyData;

        protected Collider holeCollider;
        protected ObjBase currentSceneObjCtrl;
        protected BlackHoleCtrl currentSceneEnemyCtrl;
        protected BlackHoleCtrl m_BlackHoleCtrl;
        private void Awake()
        {
            holeCollider = GetComponent<Collider>();
        }

        protected virtual void OnTriggerStay(Collider other)
        {
            // A fallback for when InitComponent has not run: the owner is looked up, and that
            // frame's overlap is skipped.
            if (m_BlackHoleCtrl == null)
            {
                m_BlackHoleCtrl = GetComponentInParent<BlackHoleCtrl>();
                return;
            }

            if (GameController.Instance.CurGameState == GameController.GameState.Playing && m_BlackHoleCtrl.BlackHoleState!=BlackHoleState.Dead)
            {
                if (other.tag == "Consumable")
                {
                    if (CheckConsumable(other))
                    {
                        SuckObject(other.gameObject);
                        // The score comes from currentSceneObjData, which CheckConsumable just set
                        // for this same collider.
                        m_BlackHoleCtrl.HoleData.AddScore(currentSceneObjData.Score);
                        m_BlackHoleCtrl.HoleData.CheckLevelUp();
                    }
                }
                else if (other.tag == "Enemy_AI" || other.tag == "Player")
                {
                    if (CheckConsumable(other))
                    {
                        // The attacker name is set before Death, because Death's kill message
                        // reads it.
                        currentSceneEnemyCtrl.SetAttackerName(m_BlackHoleCtrl.HoleData.PlayerName);
                        currentSceneEnemyCtrl.Death();
                        m_BlackHoleCtrl.AddKillCount(1);
                        m_BlackHoleCtrl.HoleData.AddScore(currentSceneEnemyData.Score);
                        m_BlackHoleCtrl.HoleData.CheckLevelUp();
                    }
                }
            }
        }

        protected virtual bool CheckConsumable(Collider targetCollider)
        {
            if (targetCollider.tag == "Player" || targetCollider.tag == "Enemy_AI")
            {
                // A hole's collider sits on a child object, so the controller is fetched from the
                // collider's parent.
                if (currentSceneEnemyCtrl == null || currentSceneEnemyCtrl.gameObject != targetCollider.transform.parent.gameObject)
                {
                    currentSceneEnemyCtrl = targetCollider.transform.parent.GetComponent<BlackHoleCtrl>();
                }

                currentSceneEnemyData = currentSceneEnemyCtrl.GetHoleLevelData();
                if (currentSceneEnemyCtrl.BlackHoleState != BlackHoleState.Invincible && m_BlackHoleCtrl.HoleData.CurrentHoleLevel > int.Parse(currentSceneEnemyData.Level))
                {
                    return CheckContainTarget(targetCollider);
                }
                return false;
            }
            else
            {
                if (currentSceneObjCtrl == null || currentSceneObjCtrl.gameObject != targetCollider.gameObject)
                {
                    currentSceneObjCtrl = targetCollider.GetComponent<ObjBase>();
                }
                currentSceneObjData = currentSceneObjCtrl.GetObjectData();

                if (m_BlackHoleCtrl.HoleData.CurrentHoleLevel > currentSceneObjData.ConsumeLevel)
                {
                    return CheckContainTarget(targetCollider);
                }
                return false;
            }
        }


        protected bool CheckContainTarget(Collider targetCollider)
        {
            // Both corners are flattened to y = 0. For example, a target spanning x 1–2 and z 3–4
            // is tested at (1,0,3) and (2,0,4), so the hole's bounds must also cover y = 0.
            Vector3 minPoint = new Vector3(targetCollider.bounds.min.x, 0, targetCollider.bounds.min.z);
            Vector3 maxPoint = new Vector3(targetCollider.bounds.max.x, 0, targetCollider.bounds.max.z);

            //assume maximum hole checker is large enough
            if (holeCollider.bounds.Contains(minPoint) && holeCollider.bounds.Contains(maxPoint))
            {
                return true;
            }

            return false;
        }

        protected virtual void SuckObject(GameObject target)
        {
            currentSceneObjCtrl.AttractByHole(transform);
            // Retagging stops the object from matching "Consumable" on later trigger stays, so it
            // is scored once.
            target.tag = "Unconsumable";

            if (m_BlackHoleCtrl.BlackHoleType == BlackHoleType.Human)
            {
                // Only human-controlled holes play the sound, with a random value between 0.5 and
                // 1.5.
                SoundManager.Instance.PlaySfx(SoundManager.AudioSourceType.SFX_Player, SoundManager.Clips.SfxConsume.ToString(), 0, Random.Range(0.5f, 1.5f));
            }
        }

        public void InitComponent(object obj)
        {
            m_BlackHoleCtrl = (BlackHoleCtrl)obj;
        }
}
}
