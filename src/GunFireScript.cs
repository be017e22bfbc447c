/*
 * Fires a muzzle effect by restarting the ParticleSystem on the same object, either at once or
 * after a delay run by a coroutine.
 */
using UnityEngine;
using System.Collections;

public class GunFireScript : MonoBehaviour {

	private ParticleSystem _particle;
	
	// Use this for initialization
	void Start () {
		_particle = this.GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	public void StopGunFire()
	{
		if (_particle) {
			_particle.Stop ();		
		}
	}
        
	public void GunFire()
	{
        if (_particle)
        {
            // Stopping first restarts the emission from the beginning, so each shot shows even
            // while the previous burst is still playing.
            _particle.Stop();
            _particle.Play();
        }
	}

	public void MeleeSpell(float delay)
	{
		StartCoroutine (GunFireDelay (delay));
	}
	public void GunFire(float delay)
	{
		StartCoroutine (GunFireDelay (delay));
	}

	IEnumerator GunFireDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		GunFire ();
	}

	public IEnumerator ShowParticleEffectForShortTime (float delay)
	{
		_particle.Play (true);
		yield return new WaitForSeconds (delay);
		_particle.Stop (true);
	}

	public void GunFireWithDistanceForWarlock(float distance)
	{
		if (_particle) {
			// The distance becomes the particle start speed, so a farther target gets faster
			// particles.
			_particle.startSpeed = distance;
			_particle.Stop ();
			_particle.Play ();
		}
	}
}
