/*
 * Tags any collider leaving this trigger "Consumable" unless it is already tagged Consumable,
 * Player or Enemy_AI.
 */
using UnityEngine;

namespace BlackHole.Car {
    public class CarTagAdd : MonoBehaviour {
        public CarTagAdd() {

        }
        void OnTriggerExit(Collider other) {
            if (other.tag != "Consumable" && other.tag != "Player" && other.tag != "Enemy_AI") {
                other.transform.tag = "Consumable";
            }
        }
    }
}
