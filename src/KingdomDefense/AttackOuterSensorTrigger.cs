/*
 * Reports only trigger exits to the parent unit's attack-sensor exit handler; entries to this
 * collider are ignored.
 */
using UnityEngine;

namespace KingdomDefense
{
    public class AttackOuterSensorTrigger : MonoBehaviour
    {
        private GameBaseUnitScript parentGameBaseScript;

        // Use this for initialization
        void Start()
        {
            parentGameBaseScript = this.gameObject.GetComponentInParent<GameBaseUnitScript>();
        }

        protected void OnTriggerExit(Collider collid)
        {
            // The null check skips events when no parent unit was found.
            if (parentGameBaseScript) parentGameBaseScript.OnTriggerExit_AttackSensor(collid);
        }
    }
} // Namespace
