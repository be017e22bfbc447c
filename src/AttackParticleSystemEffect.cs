/*
 * Drives the ParticleSystem on the same object for attack and spell effects. Start caches it and
 * plays it for five seconds. Callers then start or stop it, with or without its child systems or
 * child objects, or replay it for a chosen time through the same timed coroutine.
 */
using UnityEngine;
using System.Collections;

public class AttackParticleSystemEffect : MonoBehaviour {

	private ParticleSystem _particle;
	private bool _showParticleDefaultShortTime=true;

	// Use this for initialization
	void Start () {
		_particle = this.GetComponent<ParticleSystem>();
		// The flag starts true, so each instance runs the five-second burst once when it starts.
		if(_showParticleDefaultShortTime)
			StartCoroutine(ShowParticleEffectForShortTime(5f));
	}

	// Update is called once per frame
	void Update () {

	}
	public void AttackAbility()
	{
		if (_particle) {
			_particle.Play ();
		}
	}

	public void TurnOffAttackAbility()
	{
		if (_particle) {
			_particle.Stop ();	
		}
	}

	public void PlayParticle()
	{
		// The isStopped and isPlaying checks make a repeat call do nothing while the system is
		// already in that state.
		if(_particle && _particle.isStopped){
			_particle.Play (true);		
		}
	}

	public void StopParticle()
	{
		if (_particle && _particle.isPlaying) {
			_particle.Stop (true);		
		}
	}

	public void PlayParticleAndEnableChildren()
	{
		if (_particle) {
			_particle.Play ();
			for(int i=0;i<_particle.gameObject.transform.childCount;i++)
			{
				_particle.gameObject.transform.GetChild(i).gameObject.SetActive(true);
			}
		}
	}

	public void StopParitcleAndDisableChildren()
	{
		if (_particle) {
			_particle.Stop ();	
			for(int i=0;i<_particle.gameObject.transform.childCount;i++)
			{
				_particle.gameObject.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}

	public void KingArmourSpell(float delay)
	{
		StartCoroutine (ShowParticleEffectForShortTime (delay));
	}

	public IEnumerator ShowParticleEffectForShortTime (float delay)
	{
		_particle.Play (true);
		yield return new WaitForSeconds (delay);
		_particle.Stop (true);
		_showParticleDefaultShortTime = false;
	}
}
