/*
 * Creep ability that, each time Attack runs, lowers the attack-damage reduction field of every
 * living, non-immune unit in its area-spell target list to the spell document's decimal value.
 * Start spawns an orange landing-shot particle at the avatar plus an offset and parents it under
 * this object.
 */
using UnityEngine;

namespace KingdomDefense
{
    class CreepDamageReductionAttackAbility : BaseCreepAttackAbility
    {
        public CreepDamageReductionAttackAbility()
        {
            
        }

	    protected override void Start ()
	    {
            base.Start();

			// Offset() is read with no null check, so a spell document must be assigned before
			// Start runs.
			_particleOffSet = new Vector3 (0, 0.5f, 1) + _spellDoc.Offset ();

            //instantiate bomb
            this._spellParticleGameObject =
                (GameObject)Instantiate(Resources.Load("SpellParticles/LandingShotOrange"));
		
			Vector3 positionToSet = _gameUnitscript.GetAvatar().transform.position + _particleOffSet;

	        _spellParticleGameObject.transform.position = positionToSet;
            _spellParticleGameObject.transform.parent = base.gameObject.transform;

            //set it as first sibling so that it is behind the Avatar
            _spellParticleGameObject.gameObject.transform.SetAsFirstSibling();
	    }

		public override void Attack ()
		{
            //reduce all the enemies damage

			foreach (GameObject enemy in _gameUnitscript._aoespelltargetEnemyList)
			{

				if (!IsDead (enemy))
				{
					GameBaseUnitScript enemyGameUnitScript = enemy.GetComponent<GameBaseUnitScript> ();

				    // Immune units are skipped and keep their current reduction.
				    if (enemyGameUnitScript._isImmunity)
				    {
				        continue;
				    }

                    //set the damage reuction and 30 seconds cool down
				    if (enemyGameUnitScript._attackDamageReduction > _spellDoc.ActualValueInDecimal)
				    {
				        // Only a lower value is written. An existing 1.0 against a document value
				        // of 0.7 becomes 0.7 with a 30-second countdown, while an existing 0.5
				        // stays and its running countdown is not restarted.
				        enemyGameUnitScript._attackDamageReduction = _spellDoc.ActualValueInDecimal;
				        enemyGameUnitScript._attackDamageReductionCountDown = 30;
				    }
				}
			}
			
		}
	}
}
