/*
 * Makes the object bob: it jumps 0.5 forward in z and jumps back after about 0.4 seconds of fixed
 * steps. With a 0.02 step, the first step leaves the counter at 0.04, and 18 more steps reach 0.4.
 */
using UnityEngine;

public class MoveTank : MonoBehaviour {

	private GameObject character3DmodelGameObject;
	private float countDown;
	// Use this for initialization
	void Start () {
		character3DmodelGameObject = this.gameObject;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if(countDown <=0) {
			    Vector3 pos = character3DmodelGameObject.transform.position;
		pos.z += 0.5f;
		character3DmodelGameObject.transform.position = pos;
		countDown +=Time.deltaTime;
		} 
		else if(countDown >= 0.4)
		{
			Vector3 pos = character3DmodelGameObject.transform.position;
			pos.z -= 0.5f;
			character3DmodelGameObject.transform.position = pos;
			countDown = 0;
		}

		if (countDown != 0) {
			countDown +=Time.deltaTime;
		}
	}
}
