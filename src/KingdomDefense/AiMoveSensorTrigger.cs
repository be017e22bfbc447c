/*
 * Relays this collider's trigger enter and exit events to the closest GameBaseUnitScript on this
 * object or its parents, through its AI move sensor handlers.
 */
using UnityEngine;

namespace KingdomDefense
{
    public class AiMoveSensorTrigger : MonoBehaviour
    {
        private GameBaseUnitScript parentGameBaseScript;
       
        // Use this for initialization
        private void Start()
        {
            // GetComponentInParent checks this GameObject first, then walks up through each
            // parent, returning the first match.
            parentGameBaseScript = this.gameObject.GetComponentInParent<GameBaseUnitScript>();
        }

        // Update is called once per frame
        private void Update()
        {
            
        }

        protected void OnTriggerEnter(Collider collid)
        {
            if (parentGameBaseScript) parentGameBaseScript.OnTriggerEnter_AIMoveSensor(collid);
        }

        protected void OnTriggerExit(Collider collid)
        {
            if (parentGameBaseScript) parentGameBaseScript.OnTriggerExit_AIMoveSensor(collid);
        }
    }
} // Namespace
