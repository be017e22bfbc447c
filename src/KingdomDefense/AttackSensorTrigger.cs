/*
 * Finds the owning unit in Awake, copies this sphere's radius to it, and forwards trigger enter
 * and exit to its attack-sensor handlers.
 */
using UnityEngine;

namespace KingdomDefense
{
    public class AttackSensorTrigger : MonoBehaviour
    {
        private GameBaseUnitScript parentGameBaseScript;

        private void Awake()
        {
            // Prefers a PlayerUnitScript, then a CreepUnitScript, then any GameBaseUnitScript, so
            // a specific type wins when several sit up the parent chain.
            PlayerUnitScript test1 = gameObject.GetComponentInParent<PlayerUnitScript>();
            if (test1) parentGameBaseScript = test1;
            else
            {
                CreepUnitScript test2 = gameObject.GetComponentInParent<CreepUnitScript>();
                if (test2) parentGameBaseScript = test2;
                else
                {
                    parentGameBaseScript = gameObject.GetComponentInParent<GameBaseUnitScript>();
                }
            }

            // Copies the SphereCollider's local radius, unscaled; with no SphereCollider the
            // unit's field stays as it was.
            if(gameObject.GetComponent<SphereCollider>()) parentGameBaseScript._attackSensorRadius = gameObject.GetComponent<SphereCollider>().radius;

        }
        

        protected void OnTriggerEnter(Collider collid)
        {
            if (parentGameBaseScript) parentGameBaseScript.OnTriggerEnter_AttackSensor(collid);
        }

        protected void OnTriggerExit(Collider collid)
        {
            if (parentGameBaseScript) parentGameBaseScript.OnTriggerExit_AttackSensor(collid);
        }
    }
} // Namespace
