/*
 * Scales a hole's SizeScaler object to its current level's radius, keeps it at a fixed height
 * while growing, and shows or hides a crown. InitComponent must follow Awake: it measures the
 * starting scale, hides the crown and subscribes SizeGrow to LevelUpEvent. That subscription runs
 * SizeGrow once immediately and again on every level change.
 */
using BlackHole.Managers;
using DG.Tweening;
using PathologicalGames;
using QFramework;
using System.Collections;
using UnityEngine;

namespace BlackHole.Player
{
    public class HoleLevelUpCtrl : MonoBehaviour, IComponent
    {
        /// <summary>
        /// Seconds that one growth animation takes.
        /// </summary>
        protected float growTime = 0.5f;

        /// <summary>
        /// 大小變化對體積變化的比
        /// </summary>
        protected float scaleRadiusRatio;

        protected Vector3 spinHolderOriginPos;
        protected Vector3 scaleSyncHolderOriginPos;
        protected Vector3 sizeScalerOriginWorldPos;
        protected Vector3 baseScale;

        protected Transform scaleSyncHolder;
        protected Transform spinHolder;
        protected GameObject crownHolder;
        protected SphereCollider holeCollider;
        protected BlackHoleCtrl m_BlackHoleCtrl;

        protected virtual void Awake()
        {
            holeCollider = GetComponent<SphereCollider>();
            spinHolder = transform.Find("SpinHolder");
            scaleSyncHolder = transform.Find("ColliderScaleSyncHolder");
            crownHolder = transform.Find("ColliderScaleSyncHolder/Crown").gameObject;
        }

        /// <summary>
        /// The ratio is taken against the current level radius. Example: a localScale of 1 and a
        /// radius of 3 give a ratio of 1/3, and a later target radius of 6 yields baseScale * 2.
        /// The spin holder uses radius / 1.5, so radius 3 gives 2.
        /// </summary>
        protected virtual void InitializeScale()
        {
            spinHolderOriginPos = spinHolder.position;
            scaleSyncHolderOriginPos = scaleSyncHolder.position;
            sizeScalerOriginWorldPos = transform.position;

            holeCollider.radius = m_BlackHoleCtrl.HoleData.CurrentHoleData.Radius;
            spinHolder.LocalScale(holeCollider.radius / 1.5f);
            scaleSyncHolder.LocalScale(spinHolder.localScale);

            baseScale = transform.localScale;
            scaleRadiusRatio = transform.localScale.x / m_BlackHoleCtrl.HoleData.CurrentHoleData.Radius;
            transform.localScale = baseScale * (m_BlackHoleCtrl.HoleData.CurrentHoleData.Radius * scaleRadiusRatio);

            crownHolder.transform.LocalScaleY(1);
        }

        protected virtual void SizeGrow(PlayerHole currentLevelData, PlayerHole nextLevelData)
        {
            StartCoroutine(SizeGrowLerp(currentLevelData.Radius));
        }

        /// <summary>
        /// t is elapsed / growTime, but each lerp starts from last frame's scale, so the growth
        /// eases out. The lines after the loop snap to the exact end scale and height in case the
        /// last frame stopped short. Every frame pins Y to the starting world height and keeps the
        /// crown's Y scale at 1.
        /// </summary>
        private IEnumerator SizeGrowLerp(float targetRadius)
        {
            float elaspedTime = 0;
            Vector3 endScale = baseScale * (targetRadius * scaleRadiusRatio);
            while (elaspedTime < growTime)
            {
                elaspedTime += Time.deltaTime;
                transform.localScale = Vector3.Lerp(transform.localScale, endScale, elaspedTime / growTime);
                transform.position = new Vector3(transform.position.x, sizeScalerOriginWorldPos.y, transform.position.z);
                crownHolder.transform.LocalScaleY(1);
                yield return null;
            }
            transform.localScale = endScale;
            transform.position = new Vector3(transform.position.x, sizeScalerOriginWorldPos.y, transform.position.z);
            crownHolder.transform.LocalScaleY(1);
        }

        /// <summary>
        /// Checks activeInHierarchy first, so SetActive runs only when the state actually changes.
        /// </summary>
        public void SetFirstPlaceIndicatorActive(bool isActive)
        {
            if (isActive)
            {
                if (!crownHolder.activeInHierarchy)
                {
                    crownHolder.SetActive(true);
                }
            }
            else
            {
                if (crownHolder.activeInHierarchy)
                {
                    crownHolder.SetActive(false);
                }
            }
        }

        public void InitComponent(object obj)
        {
            m_BlackHoleCtrl = (BlackHoleCtrl)obj;
            InitializeScale();
            crownHolder.SetActive(false);
            m_BlackHoleCtrl.HoleData.LevelUpEvent += SizeGrow;
        }
    }
}
