/*
 * A scene object that can become a buff. EvolveToBuff swaps its ID and data for the buff record,
 * shows the indicator and brings the object back at once; after that it no longer respawns on a
 * timer. In Battle, Awake registers it as BattleRankData.BuffObj, so the last one to wake holds
 * that slot.
 */
using BlackHole.Battle;
using BlackHole.Tools;
using ZallaVexFramework.Base;
using ZallaVexFramework.Log;
using UnityEngine;

namespace BlackHole.SceneObject
{
    public class Obj_BattleModeBuff : ObjBase
    {
        static string buffObjectID = "299991";
        GameObject buffIndicator;
        bool isBuff = false;

        protected override void Awake()
        {
            base.Awake();
            buffIndicator = transform.Find("Arrow_Point_Anim").gameObject;
            buffIndicator.SetActive(false);

            if (GarvedexGameKernel.Get<LocalDataMgr>().CurLoadSceneType == Managers.SceneType.Battle)
                BattleRankData.BuffObj = this;
        }

        public override void DespawnObj()
        {
            base.DespawnObj();

            if (buffIndicator.activeInHierarchy)
                buffIndicator.SetActive(false);
        }

        protected override void TimedRespawn()
        {
            if (!isBuff)
            {
                base.TimedRespawn();
            }
            else
            {
                this.Log(gameObject.name + " became a buff. Won't respawn.");
            }
        }

        public void EvolveToBuff()
        {
            objectID = buffObjectID;
            objectData = JsonTools.LoadJsonData<Props>(objectID);
            isBuff = true;
            buffIndicator.SetActive(true);
            // Stopping coroutines cancels any pending timed respawn before the object is shown
            // again.
            StopAllCoroutines();
            RespawnObj();
        }

    }
}
