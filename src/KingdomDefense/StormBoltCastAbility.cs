using UnityEngine;

namespace KingdomDefense
{
    /// <summary>
    /// Lightning bolt cast on one enemy: deals magic damage and stuns it for the particle cast
    /// time.
    /// </summary>
    class StormBoltCastAbility : CastAbilityWithTargetAndSourceEffect
    {
		public StormBoltCastAbility()
        {
            
        }

	    /// <summary>
	    /// Loads the lightning particle and parents it to the caster's ParticleHolder child, so it
	    /// sits at the caster until cast.
	    /// </summary>
	    protected override void Start ()
	    {
            base.Start();

            //set the path
            _particlePath = "SpellParticles/Lightning SparkForDino";

            //instantiate the spell particle effect
            _spellParticleGameObject =
                (GameObject)Instantiate(Resources.Load(_particlePath));

            //get the source position game object
            _sourcePosGameObject =
                _gameUnitscript.transform.FindChild("ParticleHolder").gameObject;

            //attach the particle object to the source position
            _spellParticleGameObject.transform.parent = _sourcePosGameObject.transform;

            //set the spell particle object to loop
            foreach (ParticleSystem ps in _spellParticleGameObject.GetComponentsInChildren<ParticleSystem>())
            {
                ps.loop = true;
            }

            // Used both as the stun length in DoDamage and as the delay before the particle
            // returns to the source.
            _spellParticleCastTime = 4.5f;

		    Initialise();
	    }

	    public override void Initialise()
	    {
            base.Initialise();

            //set the initial delay
            _initialDelayCastSpell = GameBaseUnitScript.S_myRandom.Next(-30, -20) / 10.0f;
		}

	    public override void ReadyInAttackIntervalStage()
	    {
	        base.ReadyInAttackIntervalStage();
            // The base check runs before this increment, so the delay reaches 0 one frame before
            // it lets a cast through.
            _initialDelayCastSpell += Time.deltaTime;
	    }

        protected override void DoDamage()
        {
            if (!GameBaseUnitScript.IsDead(_targetEnemy))
            {
                //get the enemy's game unit script 
                GameBaseUnitScript enemyGameUnit = 
                    _targetEnemy.GetComponent<GameBaseUnitScript>();

                // Immune enemies take neither damage nor the stun.
                if (enemyGameUnit._isImmunity)
                {
                    return;
                }

                //calculate the damage to be deal
                float damage = 360.0f * _spellDamageLevelModeFactor * enemyGameUnit._spellResistance;

                // Example: with a level factor of 1 and resistance 0.85, damage is 360 * 1 * 0.85
                // = 306.
                _gameUnitscript.TakeEnemyHealthDamage(_targetEnemy, damage, AttackType.Magic);

                //so that the enemy will be stunned
                enemyGameUnit._disabledCountDown = _spellParticleCastTime;
            }
        }

        protected override void ShowExtraEffectOnTarget(GameObject target)
        {
            if (!GameBaseUnitScript.IsDead(_targetEnemy))
            {
                // The dizzy particle lives exactly as long as the stun countdown that DoDamage
                // just set.
                GameBaseUnitScript gameObject = target.GetComponent<GameBaseUnitScript>();

                //instantiate the spell particle
                GameObject spellParticle =
                    (GameObject)Instantiate(Resources.Load("SpellParticles/L_Dizzy(click play)"));

                spellParticle.transform.position = target.transform.position;

                //destroy it where the time is the same as the stun time
                Destroy(spellParticle, gameObject._disabledCountDown);
            }
        }
    }
}
