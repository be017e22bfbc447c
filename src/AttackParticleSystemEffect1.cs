/*
 * Plays the ParticleSystem on the same object in short timed bursts. Callers can also start or
 * stop it together with its child systems, or while switching its direct child objects on or off.
 */
using UnityEngine;
using System.Collections;

public class AttackParticleSystemEffect1 : MonoBehaviour {
	
	private ParticleSystem _particle;
	private bool _showParticleDefaultShortTime=true;
	
	// Use this for initialization
	void Start () {
		_particle = this.GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		// Update starts a new two-second coroutine on each frame while the flag is true. The flag
		// only clears when one of those coroutines finishes, about two seconds later.
		if(_showParticleDefaultShortTime)
			StartCoroutine(ShowParticleEffectForShortTime(2f));
	}

	public IEnumerator ShowParticleEffectForShortTime (float delay)
	{
		// Play(true) and Stop(true) also drive child particle systems, unlike the plain calls in
		// the enable-children methods.
		_particle.Play (true);
		yield return new WaitForSeconds (delay);
		_particle.Stop (true);
		_showParticleDefaultShortTime = false;
	}

	public void KingFurySpell(float delay)
	{
		StartCoroutine (ShowParticleEffectForShortTime (delay));
	}

	public void PlayParticle1()
	{
		if(_particle && _particle.isStopped){
			_particle.Play (true);		
		}
	}
	
	public void StopParticle1()
	{
		if (_particle && _particle.isPlaying) {
			_particle.Stop (true);		
		}
	}
	
	public void PlayParticleAndEnableChildren1()
	{
		if (_particle) {
			_particle.Play ();
			for(int i=0;i<_particle.gameObject.transform.childCount;i++)
			{
				_particle.gameObject.transform.GetChild(i).gameObject.SetActive(true);
			}
		}
	}
	
	public void StopParitcleAndDisableChildren1()
	{
		if (_particle) {
			_particle.Stop ();	
			for(int i=0;i<_particle.gameObject.transform.childCount;i++)
			{
				_particle.gameObject.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}
}
