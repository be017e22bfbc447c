/*
 * Reports only trigger entries to the parent unit's attack-sensor enter handler; exits from this
 * collider are not forwarded.
 */
using UnityEngine;

namespace KingdomDefense
{
    public class AttackInnerSensorTrigger : MonoBehaviour
    {
        private GameBaseUnitScript parentGameBaseScript;

        // Use this for initialization
        void Start()
        {
            parentGameBaseScript = this.gameObject.GetComponentInParent<GameBaseUnitScript>();
        }

        // Update is called once per frame
        void Update()
        {

        }

        protected void OnTriggerEnter(Collider collid)
        {
            // Events before Start has run, or with no unit found, are dropped.
            if (parentGameBaseScript) parentGameBaseScript.OnTriggerEnter_AttackSensor(collid);
        }
    }
} // Namespace
