/*
 * Restarts the ParticleSystem on the same object to show a shot, either at once or after a delay
 * run by a coroutine. Stopping before playing replays the burst from its start.
 */
using UnityEngine;
using System.Collections;

public class GunFireScript1 : MonoBehaviour {
	
	private ParticleSystem _particle;
	
	// Use this for initialization
	void Start () {
		_particle = this.GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void StopGunFire1()
	{
		if (_particle) {
			_particle.Stop ();		
		}
	}

	public void GunFire1()
	{
		if (_particle) {
			_particle.Stop ();		
			_particle.Play ();
		}
	}

	public void GunFire1(float delay)
	{
		StartCoroutine (GunFireDelay (delay));
	}
	
	IEnumerator GunFireDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		GunFire1 ();
	}
}
