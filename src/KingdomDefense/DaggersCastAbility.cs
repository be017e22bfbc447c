/*
 * Dagger volley cast. Awake sets a pool of 6 effects, and Start builds that pool, resets the
 * warm-up and attaches a knife particle at the unit's origin. With warm-up at 0 or above and full
 * mana, Attack plays the knives and a sound, empties mana and hits up to 6 living enemies other
 * than the closest one, placing a pooled effect over each.
 */
using UnityEngine;
using KingdomDefense;
using System.Linq;

namespace KingdomDefense
{
	internal class DaggersCastAbility : CastAbility
	{
		public DaggersCastAbility ()
		{

		}
		protected void Awake ()
		{
			_multiParticleTargetEffectPath = "SpellParticles/OnTargetEffectDaggerParticle_BuildInSpell";
			_multiParticleTargetEffectCastTime = 1f;
			_multipleParticleTargetEffectCount = 6;
		}
		protected override void Start ()
		{
			base.Start ();
			// Calling Initialise here sets the warm-up and reactivates particles when the ability
			// starts.
			Initialise ();
			if (_spellParticleGameObject == null) {
				_spellParticleGameObject = (GameObject)Instantiate (Resources.Load ("SpellParticles/KnivesParticle"));		
			}
			_spellParticleGameObject.transform.parent = _gameUnitscript.gameObject.transform;
			_spellParticleGameObject.transform.SetAsFirstSibling ();
			_spellParticleGameObject.transform.localPosition = Vector3.zero;
		}

		public override void Initialise ()
		{
			base.Initialise ();
			// Random warm-up of S_myRandom.Next(-30, -20) / 10, so for example -25 means 2.5
			// seconds of ready time before the first cast.
			_initialDelayCastSpell = (GameBaseUnitScript.S_myRandom.Next (-30, -20) / 10.0f);
		}

		public override void ReadyInAttackIntervalStage ()
		{
			_initialDelayCastSpell += Time.deltaTime;
		}

		public override void Attack ()
		{
			if (_initialDelayCastSpell >= 0 && _gameUnitscript._currentMana >= _gameUnitscript._maxMana) {
				_spellParticleGameObject.GetComponent<ParticleSystem> ().Play ();
				AudioClip shoot = (AudioClip)Resources.Load ("Audio/Blips_14", typeof(AudioClip));
				GameManager.PlayClipAt (shoot, transform.position, 1.0f, 60);
				_gameUnitscript._currentMana = 0;
				// Take(6) matches the pool size, so every target has a slot. Immune targets are
				// skipped but still use up one of the six.
				var lists = _gameUnitscript._aoespelltargetEnemyList.Where (x => !GameBaseUnitScript.IsDead (x) && x != _gameUnitscript._closestAttackingEnemy).Take (6).ToList ();
				for (var i = 0; i < lists.Count; ++i) {
					var o = lists [i];
					if (!GameBaseUnitScript.IsDead (o)) {
						GameBaseUnitScript currentUnit = o.GetComponent<GameBaseUnitScript> ();
						if (currentUnit._isImmunity) {
							continue;
						}
						if (i < _multipleParticleOnTargetEffectObjectList.Count && _multipleParticleOnTargetEffectObjectList [i]) {
							_multipleParticleOnTargetEffectObjectList [i].transform.position = currentUnit.GetHeadPosition ();
							_multipleParticleOnTargetEffectObjectList [i].GetComponent<ParticleSystem> ().Stop ();
							_multipleParticleOnTargetEffectObjectList [i].GetComponent<ParticleSystem> ().Play (true);
						}
						// Uses the unit's own attack type rather than Magic. Damage is 60 × level
						// factor × resistance, for example 60 × 1.4 × 0.5 = 42.
						_gameUnitscript.TakeEnemyHealthDamage (o, 60.0f * _spellDamageLevelModeFactor * currentUnit._spellResistance, _gameUnitscript._attackType);
					}
				}
			}
		}
	}
}
