/*
 * Shows an effect by activating this object's first child, then hides it after a delay unless
 * AlwaysShowParticle has been called. Start runs this once for two seconds.
 */
using UnityEngine;
using System.Collections;

public class AttackParticleSystemEffectWithSetActive : MonoBehaviour {

	private GameObject _particleHolder;
	private bool _alwaysShowParticle=false;

	// Use this for initialization
	void Start () {
		_particleHolder= this.gameObject;
			StartCoroutine(ShowParticleEffectForShortTime(2f));
	}

	// Update is called once per frame
	void Update () {

	}

	public void AlwaysShowParticle()
	{
		_alwaysShowParticle = true;
	}
	
	public void ShowParticleEffect()
	{
		// GetChild(0) needs at least one child; the activeInHierarchy check leaves an already
		// visible child alone.
		if(!_particleHolder.transform.GetChild(0).gameObject.activeInHierarchy)
			_particleHolder.transform.GetChild(0).gameObject.SetActive(true);
	}

	public void ShowParticleEffectWithTimer(float delay)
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
