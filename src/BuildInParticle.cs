using UnityEngine;

/// <summary>
/// Toggles the first child of the particle object, not the particle system itself.
/// </summary>
public class BuildInParticle : MonoBehaviour {

	private ParticleSystem _particle;
	
	// Use this for initialization
	void Start () {
		_particle = this.GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void TurnOffShowBuildInParticle()
	{
		if(_particle)
			_particle.gameObject.transform.GetChild(0).gameObject.SetActive(false);
	}

	public void ShowBuildInParticle()
	{
		if(_particle)
			_particle.gameObject.transform.GetChild(0).gameObject.SetActive(true);
	}
}
