/*
 * Shows an on-target effect by activating this object's first child, then hides it after a delay
 * unless the always-show flag is set. Start runs this with no delay, and
 * StopParticleEffectWithTimerOnTarget hides the child at once.
 */
using UnityEngine;
using System.Collections;

class AttackParticleSystemOnTargetEffect : MonoBehaviour {

	private GameObject _particleHolder;
	private bool _alwaysShowParticle=false;

	// Use this for initialization
	void Start () {
		_particleHolder= this.gameObject;
		StartCoroutine(ShowParticleEffectForShortTime(0));
	}

	public void StopParticleEffectWithTimerOnTarget()
	{
		if(!_alwaysShowParticle)
			_particleHolder.transform.GetChild(0).gameObject.SetActive(false);
	}

	public void ShowParticleEffectWithTimerOnTarget(float delay)
	{
		StartCoroutine (ShowParticleEffectForShortTime (delay));
	}
	
	IEnumerator ShowParticleEffectForShortTime (float delay)
	{
		_particleHolder.transform.GetChild(0).gameObject.SetActive(true);
		
		yield return new WaitForSeconds (delay);
		if(!_alwaysShowParticle)
			_particleHolder.transform.GetChild(0).gameObject.SetActive(false);
	}
}
