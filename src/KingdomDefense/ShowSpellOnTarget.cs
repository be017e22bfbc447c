/*
 * Plays one particle effect, loaded from _particlePath, at each target's head and stops it when
 * the attack interval ends. Start marks the spell mode as external, creates the effect, stops it
 * and shortens particle lifetimes for fast attackers. With no path set, nothing is created and
 * nothing is shown.
 */
using UnityEngine;

namespace KingdomDefense
{
	public class ShowSpellOnTarget : AttackAbility
	{
		public ShowSpellOnTarget()
		{
			
		}
        protected override void Start()
        {
            _spellDefaultMode = SpellDefaultMode.External;
            // Nothing is loaded when no particle path is set.
            if (string.IsNullOrEmpty(_particlePath)) return;
            _spellParticleGameObject = (GameObject)Instantiate(Resources.Load(_particlePath));
            _spellParticleGameObject.transform.position = gameObject.transform.position;
            // Lifetimes are only ever shortened: at 0.6 seconds per hit the half is 0.3, below
            // 0.5, so particles live 0.3 seconds, while at 1.2 seconds per hit they keep their own
            // lifetime.
            if (_gameUnitscript.GetOverAllAttackSpeedInSecondPerHit() / 2 < 0.5f)
            {
                var particleComponents = _spellParticleGameObject.transform.GetComponentsInChildren<ParticleSystem>();
                foreach (var particleComponent in particleComponents)
                {
                    particleComponent.startLifetime = _gameUnitscript.GetOverAllAttackSpeedInSecondPerHit() / 2;
                }
            }
            _particleSystemComponent = _spellParticleGameObject.GetComponent<ParticleSystem>();
			_particleSystemComponent.Stop();
        }

        protected override void ShowSpellRoutine(Vector3 targetPosition, GameObject targetObject)
        {
            if (GameBaseUnitScript.IsAlive(targetObject))
            {
                targetPosition = targetObject.GetComponent<GameBaseUnitScript>().GetHeadPosition();
            }

            // Returns before ShowParticle, because the effect fields it uses are never set when no
            // path was given.
            if (string.IsNullOrEmpty(_particlePath)) return;
            ShowParticle(targetPosition);
        }

        private void ShowParticle(Vector3 targetPosition)
        {
            _spellParticleGameObject.transform.position = targetPosition;
            _particleSystemComponent.Stop();
			_particleSystemComponent.Play();
        }

		public override void EndAttackIntervalStage()
		{
			base.EndAttackIntervalStage();
			// Unity's object check skips the stop when no particle system is assigned.
			if (_particleSystemComponent)
				_particleSystemComponent.Stop();
		}
	}
}
