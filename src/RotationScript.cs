using UnityEngine;

/// <summary>
/// Holds a target position and a speed, but has no behaviour of its own.
/// </summary>
public class RotationScript : MonoBehaviour {
	public Vector3 targetPos;
	public float speed;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	public void Update () {
		
	}
}
