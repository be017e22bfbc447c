/*
 * Creep ability that rolls a chance on each Attack and, on success, deals the closest attacking
 * enemy an extra magic-free hit of a fifth of its own attack damage, scaled by that enemy's spell
 * resistance. Start spawns a red landing-shot particle at the avatar plus an offset under this
 * object, and TriggerSpell shows or hides it.
 */
using UnityEngine;

namespace KingdomDefense
{
    class CreepIncreaseDamageAttackAbility : BaseCreepAttackAbility
    {
        public CreepIncreaseDamageAttackAbility()
        {
            
        }

	    protected override void Start ()
	    {
            base.Start();

			_particleOffSet = new Vector3 (0, 0.5f, 1) + (_spellDoc != null ? _spellDoc.Offset () : Vector3.zero);

            //instantiate bomb
	        _spellParticleGameObject =
	            (GameObject)Instantiate(Resources.Load("SpellParticles/LandingShotRed"));

	        Vector3 positionToSet = _gameUnitscript.GetAvatar().transform.position + _particleOffSet;

	        _spellParticleGameObject.transform.position = positionToSet;
	        _spellParticleGameObject.transform.parent = base.gameObject.transform;

            //set it as first sibling so that it is behind the Avatar
	        _spellParticleGameObject.gameObject.transform.SetAsFirstSibling();

	    }

		/// <summary>
		/// Next(0, 101) gives 0 to 100 inclusive, so a document value of 20 succeeds on 21 of 101
		/// rolls. Without a spell document the attack never fires.
		/// </summary>
		public override void Attack ()
		{

            //Get random chance of attack
			int chanceOfAttack = GameBaseUnitScript.S_myRandom.Next (0, 101);
			
            //if the chance is sucess, attack start
			if (_spellDoc != null &&
				chanceOfAttack <= _spellDoc.ActualValueInPercentage)
			{
				if (_spellDoc != null)
	            {
	                if (!IsDead(_gameUnitscript.gameObject)
                        && !IsDead(_gameUnitscript._closestAttackingEnemy))
	                {
	                    GameBaseUnitScript enemyGameUnit =
	                        _gameUnitscript._closestAttackingEnemy.GetComponent<GameBaseUnitScript>();

                        // An immune closest enemy ends the attack with no damage.
                        if (enemyGameUnit._isImmunity)
                        {
                            return;
                        }

	                    // Damage is 0.2 × own attack damage × the enemy's spell resistance, so
	                    // attack 50 against resistance 0.8 deals 8.
	                    _gameUnitscript.TakeEnemyHealthDamage(
	                        _gameUnitscript._closestAttackingEnemy, 
                            .2f  * _gameUnitscript.GetAttackDamage() * enemyGameUnit._spellResistance,
							_gameUnitscript._attackType);
	                }
	            }

			}
		}

        public void TriggerSpell(bool show)
        {
            // Unity's object bool test treats a missing or destroyed particle as false, so before
            // Start this call does nothing.
            if (_spellParticleGameObject)
            {
                _spellParticleGameObject.SetActive(show);
            }
        }

    }
}
