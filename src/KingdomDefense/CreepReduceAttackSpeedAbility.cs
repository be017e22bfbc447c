/*
 * Creep ability that, after the base Attack, lowers the attack-speed reduction field of the
 * closest attacking enemy to the spell document's value for three seconds. Start spawns a purple
 * landing-shot particle at the avatar plus an offset, parented under this object.
 */
using UnityEngine;

namespace KingdomDefense
{
    class CreepReduceAttackSpeedAbility : BaseCreepAttackAbility
    {
        public CreepReduceAttackSpeedAbility()
        {
            
        }

	    protected override void Start()
	    {
            base.Start();

			_particleOffSet = new Vector3 (0, 0.5f, 1) + (_spellDoc != null ? _spellDoc.Offset () : Vector3.zero);

	        //instantiate bomb
	        _spellParticleGameObject =
	            (GameObject) Instantiate(Resources.Load("SpellParticles/LandingShotPurple"));

	        Vector3 positionToSet = _gameUnitscript.GetAvatar().transform.position + _particleOffSet;

	        _spellParticleGameObject.transform.position = positionToSet;
	        _spellParticleGameObject.transform.parent = base.gameObject.transform;

	        //set it as first sibling so that it is behind the Avatar
	        _spellParticleGameObject.gameObject.transform.SetAsFirstSibling();
	    }

		public override void Attack ()
		{
			base.Attack ();
			
			//reduce one of the enemy speed/damange
			if (_spellDoc != null &&
                !IsDead(_gameUnitscript._closestAttackingEnemy))
			{
				GameBaseUnitScript enemyGameUnit =
					_gameUnitscript._closestAttackingEnemy.GetComponent<GameBaseUnitScript> ();

                // Immune enemies are skipped. Nothing happens without a spell document or a living
                // closest enemy.
                if (enemyGameUnit._isImmunity)
                {
                    return;
                }

                // This only lowers the value. An enemy at 1.0 against a document value of 0.8 goes
                // to 0.8 with a 3-second countdown, while one already at 0.6 keeps its value and
                // its running countdown.
                if (enemyGameUnit._attackSpeedReduction > _spellDoc.ActualValueInDecimal)
                {
                    enemyGameUnit._attackSpeedReduction = _spellDoc.ActualValueInDecimal;
                    enemyGameUnit._attackSpeedReductionCountDown = 3.0f;
                }

			}
		}
	}
}
