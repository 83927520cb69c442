/*
 * Brings a dead hole back. After reviveTime seconds it shows the hole's visuals and collider again
 * and clears the life kill count. The hole then stays Invincible for invincibleTime seconds before
 * becoming Alive.
 */
using BlackHole.Managers;
using System.Collections;
using UnityEngine;

namespace BlackHole.Player
{
    public class HoleReviveCtrl : MonoBehaviour, IHoleReviveCtrl, IComponent
    {
        protected GameObject spinHolder;
        protected GameObject colliderScaleSyncHolder;
        protected Collider holeCollider;

        protected BlackHoleCtrl m_BlackHoleCtrl;

        protected float reviveTime = 3;
        protected float invincibleTime = 3;

        private void Awake()
        {
            spinHolder = transform.Find("SpinHolder").gameObject;
            colliderScaleSyncHolder = transform.Find("ColliderScaleSyncHolder").gameObject;
            holeCollider = GetComponent<SphereCollider>();
        }

        /// <summary>
        /// Visual holders and the collider are always switched together.
        /// </summary>
        protected virtual void SetDisplayActive(bool isActive)
        {
            spinHolder.SetActive(isActive);
            colliderScaleSyncHolder.SetActive(isActive);
            holeCollider.enabled = isActive;
        }

        /// <summary>
        /// Returns at once; the state changes happen later inside the coroutine.
        /// </summary>
        public virtual void Revive()
        {
            StartCoroutine(ReviveCoroutine());
        }

        protected virtual IEnumerator ReviveCoroutine()
        {
            yield return new WaitForSeconds(reviveTime);
            SetDisplayActive(true);
            m_BlackHoleCtrl.HoleData.ResetKillCount();
            m_BlackHoleCtrl.BlackHoleState = BlackHoleState.Invincible;
            yield return new WaitForSeconds(invincibleTime);
            m_BlackHoleCtrl.BlackHoleState = BlackHoleState.Alive;
        }

        /// <summary>
        /// Stops any revive still running before the component is bound to its owner.
        /// </summary>
        public virtual void InitComponent(object obj)
        {
            m_BlackHoleCtrl = (BlackHoleCtrl)obj;
            StopAllCoroutines();
        }
    }
}
