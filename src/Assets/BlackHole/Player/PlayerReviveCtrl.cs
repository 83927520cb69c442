/*
 * Adds an ad and a countdown window to the player's revive.
 */
using BlackHole.Battle;
using ZallaVexFramework;
using ZallaVexFramework.Base;
using welvabex;
using System.Collections;
using UnityEngine;

namespace BlackHole.Player
{
    public class PlayerReviveCtrl : HoleReviveCtrl
    {
        /// <summary>
        /// This override has no yield, so its body runs as soon as Revive calls it. It opens the
        /// "hd_death" ad, logs an analytics event when the ad succeeds, starts the countdown and
        /// hands back the base coroutine to run.
        /// </summary>
        protected override IEnumerator ReviveCoroutine()
        {
            LyAds.openAd("hd_death",
                isSuccess =>
                {
                    if (isSuccess)
                    {
                        LyAnalytics.eventNum("ad_classic_death");
                    }
                });
            StartCoroutine(ReviveCountDown());
            return base.ReviveCoroutine();
        }

        private IEnumerator ReviveCountDown()
        {
            UIManager.Instance.OpenUIWindow<ResumeView>();
            GarvedexGameKernel.Get<AppFacade>().SendNotification("CHANGENAME", m_BlackHoleCtrl.HoleData.AttackerName);
            // With reviveTime 3 it sends 3, 2 and 1 a second apart, then closes the window.
            for (int i = 0; i < (int)reviveTime; i++)
            {
                GarvedexGameKernel.Get<AppFacade>().SendNotification("CHANGETIME", (int)(reviveTime - i));
                yield return new WaitForSeconds(1);
            }
            UIManager.Instance.CloseUIWindow<ResumeView>();
        }
    }
}
