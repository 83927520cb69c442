/*
 * Extends the hole growth animation so the player's camera holder scales together with the hole.
 * Awake finds ScaleSyncHolder_PlayerCamera under the parent; PlayerHoleCtrl spawns it before
 * adding this component. SizeGrow then lerps the SizeScaler to the level radius and the camera
 * holder to the level's CamDistanceScale over growTime.
 */
using QFramework;
using System.Collections;
using UnityEngine;

namespace BlackHole.Player
{
    public class PlayerLevelUpCtrl : HoleLevelUpCtrl
    {
        Transform scaleSyncHolder_Cam;

        protected override void Awake()
        {
            base.Awake();
            scaleSyncHolder_Cam = transform.parent.Find("ScaleSyncHolder_PlayerCamera");
        }

        protected override void SizeGrow(PlayerHole currentLevelData, PlayerHole nextLevelData)
        {
            StartCoroutine(ChildrenSizeGrowLerp(currentLevelData.Radius, currentLevelData.CamDistanceScale));
        }

        private IEnumerator ChildrenSizeGrowLerp(float targetRadius, float targetCamScale)
        {
            float elaspedTime = 0;
            Vector3 endScale = baseScale * (targetRadius * scaleRadiusRatio);
            // The camera scale is uniform, so a CamDistanceScale of 1.5 gives (1.5, 1.5, 1.5).
            Vector3 endCamScale = new Vector3(targetCamScale, targetCamScale, targetCamScale);
            while (elaspedTime < growTime)
            {
                elaspedTime += Time.deltaTime;
                transform.localScale = Vector3.Lerp(transform.localScale, endScale, elaspedTime / growTime);
                scaleSyncHolder_Cam.localScale = Vector3.Lerp(scaleSyncHolder_Cam.localScale, endCamScale, elaspedTime / growTime);
                transform.position = new Vector3(transform.position.x, sizeScalerOriginWorldPos.y, transform.position.z);
                crownHolder.transform.LocalScaleY(1);
                yield return null;
            }
            transform.localScale = endScale;
            scaleSyncHolder_Cam.localScale = endCamScale;
            transform.position = new Vector3(transform.position.x, sizeScalerOriginWorldPos.y, transform.position.z);
            crownHolder.transform.LocalScaleY(1);
        }
    }
}
