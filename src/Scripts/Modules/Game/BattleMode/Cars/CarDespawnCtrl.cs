/*
 * Returns any car entering this trigger to the pool through its CarSelfCtrl.
 */
using UnityEngine;

namespace BlackHole.Car {
    public class CarDespawnCtrl : MonoBehaviour {
        public CarDespawnCtrl() {

        }
        void OnTriggerEnter(Collider other) {
            other.GetComponent<CarSelfCtrl>().DespawnObj();
        }
    }
}
