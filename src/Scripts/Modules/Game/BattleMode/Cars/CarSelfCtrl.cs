/*
 * Drives a spawned car straight ahead each frame at its NavMeshAgent's speed, adds the car's score
 * when a hole pulls it in, and returns it to the "CarsPool" pool on despawn. CarSpawnCtrl adds
 * both this component and the agent on every spawn, and OnDespawned removes both again.
 */
using UnityEngine;
using UnityEngine.AI;
using QFramework;
using BlackHole.SceneObject;
using BlackHole.Managers;
using PathologicalGames;

namespace BlackHole.Car {
    public class CarSelfCtrl : ObjBase {
        NavMeshAgent agent;
        Transform endPoint;

        // Use this for initialization
        void Start() {
            agent = gameObject.GetComponent<NavMeshAgent>();
        }

        protected override void InitializeObject() {
            base.InitializeObject();
            gameObject.tag = "Untagged";
        }

        public void SetEndPlace(Transform endPlace) {
            endPoint = endPlace;
        }

        /// <summary>
        /// A capture destroys the agent, so the car stops moving.
        /// </summary>
        void Update() {
            if (agent == null) {
                return;
            }

            agent.Move(transform.forward * Time.deltaTime * agent.speed);
        }

        /// <summary>
        /// The agent is stopped and destroyed before the base handling runs, and the car's score is
        /// added to the scene total.
        /// </summary>
        public override void AttractByHole(Transform holeTransform) {
            agent.isStopped = true;

            GameObject.Destroy(agent);
            DataManager.Instance.SceneObjsScorCount += objectData.Score;
            base.AttractByHole(holeTransform);
        }

        public override void DespawnObj() {
            PoolManager.Pools["CarsPool"].Despawn(transform);
        }

        protected override void TimedRespawn() {
        }

        protected override void SubmitObjectScore() {
        }

        /// <summary>
        /// Removes the agent and this component so the next spawn from the pool can add fresh ones.
        /// </summary>
        void OnDespawned() {
            if (agent != null) {
                agent.isStopped = true;
                Destroy(agent);
            }
            Destroy(this);
            transform.tag = "Untagged";
        }
    }
}
