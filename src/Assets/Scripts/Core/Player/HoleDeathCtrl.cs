/*
 * Handles a hole's death by hiding its spin and collider-sync children and disabling its sphere
 * collider, so that it can no longer be seen or collide. In any scene other than Battle, it then
 * immediately asks the owning controller to revive the hole.
 */
using UnityEngine;
using ZallaVexFramework.Base;
using BlackHole.Global;
using BlackHole.Managers;

namespace BlackHole.Player
{
    public class HoleDeathCtrl : MonoBehaviour, IHoleDeathCtrl
    {
        protected GameObject spinHolder;
        protected GameObject colliderScaleSyncHolder;
        protected Collider holeCollider;

        protected BlackHoleCtrl m_BlackHoleCtrl;

        private void Awake()
        {
            // Both children and a SphereCollider must be present on this object; otherwise
            // SetDisplayActive throws.
            spinHolder = transform.Find("SpinHolder").gameObject;
            colliderScaleSyncHolder = transform.Find("ColliderScaleSyncHolder").gameObject;
            holeCollider = GetComponent<SphereCollider>();
        }

        protected virtual void SetDisplayActive(bool isActive)
        {
            spinHolder.SetActive(isActive);
            colliderScaleSyncHolder.SetActive(isActive);
            holeCollider.enabled = isActive;
        }

        public virtual void HoleDeath()
        {
            SetDisplayActive(false);

            // In Battle scenes no revive is requested, so the hole stays hidden.
            if (GarvedexGameKernel.Get<LocalDataMgr>().CurLoadSceneType != SceneType.Battle)
            {
                m_BlackHoleCtrl.Revive();
            }
        }

        public void InitComponent(object obj)
        {
            m_BlackHoleCtrl = (BlackHoleCtrl)obj;
        }

    }
}
