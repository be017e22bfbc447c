using UnityEngine;

namespace KingdomDefense
{
	public class EnemySensorTrigger : MonoBehaviour
	{
		//get a reference to the parent script
		private GameBaseUnitScript parentGameBaseScript;
        
		// Use this for initialization
		void Start ()
		{
			// The parent script is found once at Start. GetComponentInParent also checks this
			// object itself.
			parentGameBaseScript = (GameBaseUnitScript)gameObject.GetComponentInParent (typeof(GameBaseUnitScript));	
		}
		
		// Update is called once per frame
		void Update ()
		{
			
		}
        
		// Sensing if something has intered the circle collider
		protected void OnTriggerEnter (Collider collid)
		{
			// Triggers are ignored when there is no parent unit script.
			if (parentGameBaseScript) {
				parentGameBaseScript.OnTriggerEnter_EnemySensor (collid);
			}
		}
        
		// Sense if something has exited 
		protected void OnTriggerExit (Collider collid)
		{
			if (parentGameBaseScript) {
				parentGameBaseScript.OnTriggerExit_EnemySensor (collid);
			}
		}
	}
}
