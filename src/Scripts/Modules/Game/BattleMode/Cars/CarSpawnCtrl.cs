/*
 * Starts car traffic in the battle scene. Start reloads car data, collects this object's children
 * as named spawn and despawn points, and starts one spawn loop per point. Each loop waits for the
 * point's initial time, spawns that point's next car ID from the pool under the point, then
 * schedules itself again after the point's refresh time through CoroutineTaskManager. A loop ends
 * at its next turn once the player is marked dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QFramework;
using BlackHole.Managers;
using ZallaVexFramework.Base;
using PathologicalGames;

namespace BlackHole.Car {
    public class CarSpawnCtrl : MonoBehaviour {

        List<string> carPoints;

        List<Transform> childList;

        private CarSpawnCtrl() {

        }

        void Awake() {
            StopAllCoroutines();
        }

        // Use this for initialization
        void Start() {
            CarData.InitCarData();
            Battle.BattleRankData.IsPlayerDead = false;

            childList = null;
            childList = new List<Transform>();
            carPoints = CarData.GetCarPoints();
            StartCoroutine(GetChildInTrans());
        }

        private IEnumerator GetChildInTrans() {
            // Children are collected after one end of frame, and the spawn loops start only after
            // a second one.
            yield return new WaitForEndOfFrame();
            for (int i = 0; i < transform.childCount; i++) {
                childList.Add(transform.GetChild(i));
            }


            yield return new WaitForEndOfFrame();
            for (int j = 0; j < carPoints.Count; j++) {
                int instanceTime = CarData.GetCarBornDataByKey(carPoints[j]).InitialTime;
                StartCoroutine(WaitForSpawn(instanceTime, carPoints[j]));
            }
        }

        //初始化生成
        IEnumerator WaitForSpawn(int startTime, string bornStr) {
            // Death is checked before the wait, not after it, so one more car can spawn if the
            // player dies during the wait.
            if (Battle.BattleRankData.IsPlayerDead) {
                yield break;
            }
            yield return new WaitForSeconds(startTime);
            BornCar(bornStr, CarData.GetBornCarId(bornStr));
            var ie = WaitForSpawn(CarData.GetCarBornDataByKey(bornStr).RefreshTime, bornStr);
            // Later turns are handed to CoroutineTaskManager rather than started on this
            // component.
            CoroutineTaskManager.CreateTask(ie);
        }

        //生成车
        void BornCar(string bornStr, string carId) {
            DynamicCar dynamicCarData = CarData.GetCarBornDataByKey(bornStr);
            // The int cast drops any fraction, so a Speed of 7.9 becomes 7.
            int moveSpeed = (int)dynamicCarData.Speed;
            Transform bornTrans = GetTrans(bornStr);
            // GetTrans returns null when no child has the despawn point's name.
            Transform endPlace = GetTrans(CarData.GetEndPlace(bornStr));

            // Spawned under the spawn point, then its local transform is reset so the car sits
            // exactly on that point.
            Transform CarTransform = PoolManager.Pools["CarsPool"].Spawn(carId, bornTrans);
            CarTransform.localPosition = Vector3.zero;
            CarTransform.localScale = Vector3.one;
            CarTransform.localRotation = Quaternion.identity;
            CarTransform.name = carId;
            // A new agent and CarSelfCtrl are added on every spawn, and OnDespawned removes both.
            CarTransform.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>().speed = moveSpeed;
            CarTransform.gameObject.AddComponent<CarSelfCtrl>().SetEndPlace(endPlace);
        }

        /// <summary>
        /// Finds the first child whose name matches exactly; returns null when there is none.
        /// </summary>
        Transform GetTrans(string point) {
            if (childList == null) return null;
            for (int i = 0; i < childList.Count; i++) {
                if (childList[i].name.Equals(point)) {
                    return childList[i];
                }
            }
            return null;
        }

        void OnDestroy() {
            StopAllCoroutines();
        }
    }
}
