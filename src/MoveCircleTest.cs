/*
 * A test behaviour with four jobs. It finds a health bar among its children, nudges a move target
 * once, and flips a direction while the object is outside the band between x = -4 and 4. It also
 * watches straight ahead for a Player-tagged collider, and a helper places the object on a circle
 * around a centre object.
 */
using UnityEngine;

public class MoveCircleTest : MonoBehaviour {

	private float degreeInRad;

	private float rad;
	
	private Vector3 centreTargetPosition;
	private Vector3 rotatePosition;

	private Vector3 moveAroundDirection=new Vector3(0,1,0);

	private Vector3 magnitude;

	protected GameObject healtIndicatorObject;
	protected GameObject healtBarHolderObject;

	public GameObject moveTarget;

	private GameObject targetObject;

	protected Vector3 previousPosition;
	protected Vector3 oringalHealthSizeVector;

	private bool stop = false;

	private bool reverseMoveAroundDirection = false;

	private float timecount = 0f;

	private bool _allowmove=true;

	private void Awake()
	{
		// Only the first HealthBar-tagged child is used. If any Health-tagged transform exists, it
		// becomes the indicator and its parent the holder; otherwise the HealthBar object itself
		// is the indicator.
		Transform[] trans = this.gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform t in trans) {
			if (t != null && t.gameObject != null && t.gameObject.tag == "HealthBar") {
				
				bool isHealthFound=false;
				foreach (Transform tt in trans) {
					if (tt != null && tt.gameObject != null && tt.gameObject.tag == "Health") {
						healtIndicatorObject = tt.gameObject;
						oringalHealthSizeVector = healtIndicatorObject.transform.localScale;
						healtBarHolderObject=tt.gameObject.transform.parent.gameObject;
						isHealthFound = true;
						break;
					}
				}
				if (isHealthFound) {
					break;
				}
				healtIndicatorObject = t.gameObject;
				oringalHealthSizeVector = healtIndicatorObject.transform.localScale;

				break;
			}
		}
	}
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		// The flag clears after the first frame, so the target moves only one step, at 3 units per
		// second, toward (0, 0, -29).
		if (_allowmove) {
			
			if(moveTarget)
				moveTarget.transform.position = Vector3.MoveTowards(moveTarget.transform.position, new Vector3(0, 0, -29), (float)(3f*Time.deltaTime));


			_allowmove = false;
		}

		Vector3 v3 = Input.mousePosition;
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		if (Physics.Raycast (ray, out hit, 100f)) {
			Vector3 position = hit.point;
			position.y = 0;
		}



		// The flip runs on every frame the object stays outside the band, not once per crossing.
		if (this.transform.position.x >= 4 || this.transform.position.x <= -4) {
			reverseMoveAroundDirection = true;
		}


		if (reverseMoveAroundDirection) {
			moveAroundDirection.y = -moveAroundDirection.y;
			reverseMoveAroundDirection = false;
		}

		RaycastHit hit1;
		Vector3 position1 =this.transform.position;
		position1.y =1;
		// The ray starts at the current position, with y set to 1, and looks where the unit faces.
		Ray ray1 =new Ray(position1,this.transform.forward);
		
		Debug.DrawRay (position1, this.transform.forward * 50, Color.blue);
		if(Physics.Raycast (ray1, out hit1, 50f) && hit1.collider.tag=="Player"){
		
		
			 stop = true;
		}
	}


	private void MoveObjectInCircle(GameObject centreObject,GameObject roateObject)  
	{
		rad=Vector3.Distance(roateObject.transform.position, centreObject.transform.position);

		centreTargetPosition = centreObject.transform.position;
		rotatePosition = this.transform.position;
		
		float sinAngle;
		magnitude = roateObject.transform.position - centreObject.transform.position;
		sinAngle = Mathf.Abs (magnitude.z);
		
		// Asin of |z| over the radius gives an angle from 0 to π/2, and the quadrant tests map it
		// onto 0 to 2π. For an offset of (-3, 0, 4) with radius 5, asin 0.8 ≈ 0.927, then π -
		// 0.927 ≈ 2.214. A zero radius divides by zero.
		degreeInRad =(float) System.Math.Asin ((double)(sinAngle / rad));
		if (magnitude.x <= 0 && magnitude.z > 0) {
				degreeInRad = Mathf.PI - degreeInRad;
		}
		else if (magnitude.x < 0 && magnitude.z <= 0) {
			degreeInRad +=Mathf.PI;
		}
		else if (magnitude.x > 0 && magnitude.z < 0) {
			degreeInRad = 2 * Mathf.PI - degreeInRad;
		}
		// Adding deltaTime turns the object by one radian per second, at the centre's height.
		degreeInRad+=Time.deltaTime;

			this.transform.position = new Vector3 (centreTargetPosition.x + Mathf.Cos(degreeInRad) * rad, centreTargetPosition.y, centreTargetPosition.z + Mathf.Sin(degreeInRad) * rad);

		this.transform.LookAt (GameObject.FindGameObjectWithTag("Player").transform);


		rotatePosition = this.transform.position;

	}

}
