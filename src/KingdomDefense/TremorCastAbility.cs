/*
 * Area spell that fires once its delay has counted up to zero and mana is full. It plays a stomp
 * particle and sound, empties mana, and then handles every living unit in the area-spell target
 * list: it sets attack and move speed reductions, attaches a dizzy marker, plays a pooled
 * on-target tremor particle and deals magic damage. Awake sets the on-target effect path and a
 * six-second cast time, which also serves as the slow and dizzy duration.
 */
using UnityEngine;

namespace KingdomDefense
{
    public class TremorCastAbility : CastAbility
    {
        public TremorCastAbility()
        {
            
        }

        protected void Awake()
        {
            _multiParticleTargetEffectPath = "SpellParticles/OnTargetEffectTremor_BuildInSpell";
            _multiParticleTargetEffectCastTime = 6f;
        }

        protected override void Start ()
	    {
            base.Start();

            //instantiate spell particle
			_spellParticleGameObject = 
				(GameObject)Instantiate(Resources.Load ("SpellParticles/ESStompWithLessParticles"));

            //set the spell particle position
            _spellParticleGameObject.transform.position = base.gameObject.transform.position + new Vector3(0, 1f, 0);
	        // Parenting under this object and moving the particle to first sibling keeps the stomp
	        // with the unit and behind the avatar.
	        _spellParticleGameObject.transform.parent = base.gameObject.transform;
            _spellParticleGameObject.gameObject.transform.SetAsFirstSibling();
	    }
		
		public override void Initialise ()
		{
            base.Initialise();
        }
		
		public override void ReadyInAttackIntervalStage ()
		{
            // This overrides without calling base. The delay only counts up here, so a negative
            // delay keeps Attack gated until it reaches 0.
            _initialDelayCastSpell += Time.deltaTime;
		}
		
	    public override void Attack ()
	    {
            if (_initialDelayCastSpell >= 0 
                && _gameUnitscript._currentMana >= _gameUnitscript._maxMana)
            {
                //set the position for spell particle
                _spellParticleGameObject.transform.position = _gameUnitscript.gameObject.transform.position;

                //play the spell particle
                _spellParticleGameObject.GetComponent<ParticleSystem>().Play();

                //get the audio clip for earth shake
                AudioClip clip =
                    (AudioClip)Resources.Load("Audio/EarthShaker2", typeof(AudioClip));

                GameManager.PlayClipAt(clip, transform.position, 0.5f, 128);

                // Mana is emptied before targets are processed, so one full bar gives one stomp
                // even when the target list is empty.
                _gameUnitscript._currentMana = 0;

	            for (int i = 0; i < _gameUnitscript._aoespelltargetEnemyList.Count; i++)
	            {
                    //get the enemy
	                GameObject enemy = _gameUnitscript._aoespelltargetEnemyList[i];

	                if (!IsDead(enemy))
	                {
                        //get the game unit script
	                    GameBaseUnitScript enemyGameUnit = enemy.GetComponent<GameBaseUnitScript>();

                        //setting the damage, speed and count down
	                    float damage = 40;
	                    // Both reductions are overwritten to -0.15 with no comparison, and their
	                    // countdowns take the 6-second cast time.
	                    enemyGameUnit._attackSpeedReduction = -.15f;
						enemyGameUnit._attackSpeedReductionCountDown = _multiParticleTargetEffectCastTime;

						enemyGameUnit._moveSpeedReduction = -.15f;
						enemyGameUnit._moveSpeedReductionCountDown = _multiParticleTargetEffectCastTime;

						//play the dizzy effect
                        if (!IsDead(enemy))
	                    {
							string path = "SpellParticles/DizzyObject";
							GameObject newObject = (GameObject)Instantiate(Resources.Load(path));
							newObject.transform.position = enemyGameUnit.GetAvatar().transform.position + new Vector3(0, 2, 0);
							newObject.transform.parent =enemyGameUnit.gameObject.transform;
							newObject.gameObject.transform.SetAsFirstSibling();

							// The dizzy marker lives as long as the attack-speed countdown just
							// set, which is 6 seconds.
							Destroy(newObject, enemyGameUnit._attackSpeedReductionCountDown);
	                    }


						// Immune units still receive the slows and the dizzy marker set above, but
						// they skip the tremor particle and the damage below.
						if (enemyGameUnit._isImmunity)
						{
							continue;
						}
	                        
                        //show the paticle only for the maximum existing particle
                        if (i < _multipleParticleOnTargetEffectObjectList.Count)
	                    {
                            // Pool slot i is tied to target index i, so targets past the pool size
                            // take damage but show no tremor particle.
                            if (_multipleParticleOnTargetEffectObjectList[i])
		                    {
		                        _multipleParticleOnTargetEffectObjectList[i].transform.position =
		                            enemyGameUnit.GetHeadPosition();

		                        // The particle is reparented to the target so it follows it, and
		                        // Play(true) restarts its children too. After 7 seconds,
		                        // AssignedBackSpellFromTarget is called with this particle and its
		                        // index.
		                        _multipleParticleOnTargetEffectObjectList[i].transform.parent =
		                            enemyGameUnit.gameObject.transform;

		                        //play the particle
                                _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Stop();
                                _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Play(true);

		                        //remove it after the time
		                        StartCoroutine(GenericMethodVoidCallDelay(7, AssignedBackSpellFromTarget,
                                    _multipleParticleOnTargetEffectObjectList[i], i));
		                    }
	                    }

                        // Damage is 40 × level mode factor × spell resistance, so a factor of 1.5
                        // and a resistance of 0.8 give 48.
                        _gameUnitscript.TakeEnemyHealthDamage(enemy, damage * _spellDamageLevelModeFactor * enemyGameUnit._spellResistance, AttackType.Magic);

					}
	            }
            }
	    }
	}
}
