/*
 * On a random roll, the unit stuns its closest attacker, shows a dizzy effect from a pool of three
 * above the attacker's head and deals extra damage. KnockOutAttackAbility reuses this logic with
 * other values. Each effect's first child is the visible part. That child is switched off on
 * Start, on Initialise and on death, switched on for each hit, and switched off again by a delayed
 * call once the stun time has passed.
 */
using UnityEngine;

namespace KingdomDefense {
    class ClubSmashAttackAbility : AttackAbility {

        /// <summary>
        /// _chanceOfAttack is a percentage compared against a roll from 1 to 100. _disableTime is
        /// the stun length before it is scaled by resistance.
        /// </summary>
        protected float _extradamage = 25, _disableTime = 1.5f, _chanceOfAttack = 25;
        protected int _indexParticleInUse;

        protected void Awake() {
            _multiParticleTargetEffectPath = "SpellParticles/L_Dizzy(click play)";
            _multiParticleTargetEffectCastTime = 1.0f;
            _multipleParticleTargetEffectCount = 3;
        }

        protected override void Start() {
            base.Start();

            _multipleParticleOnTargetEffectObjectList.ForEach(x => { x.transform.GetChild(0).gameObject.SetActive(false); });
            _spellDefaultMode = SpellDefaultMode.External;
        }

        protected override void ExecuteSpellRoutine() {
            // Next(1, 101) gives a value from 1 to 100, so a chance of 25 succeeds on rolls 1 to
            // 25, which is 25%.
            int attack = GameBaseUnitScript.S_myRandom.Next(1, 101);
            if (attack <= _chanceOfAttack && !GameBaseUnitScript.IsDead(_gameUnitscript._closestAttackingEnemy)) {
                GameBaseUnitScript gameunitscript = _gameUnitscript._closestAttackingEnemy.GetComponent<GameBaseUnitScript>();
                if (gameunitscript._isImmunity)
                    return;
                GameObject particle = _multipleParticleOnTargetEffectObjectList[_indexParticleInUse];
                particle.transform.position = gameunitscript.GetHeadPosition();

                // The index wraps once it reaches Count, so the pooled effects are used in turn.
                _indexParticleInUse++;
                if (_indexParticleInUse >= _multipleParticleOnTargetEffectObjectList.Count) {
                    _indexParticleInUse = 0;
                }
                // && binds tighter than ||. The full stun therefore applies on levels other than 9
                // and 19 that are below 23, or whenever the enemy tag is "Player". Otherwise the
                // stun is cut to 20% of _disableTime, which gives 0.3 when the value is 1.5.
                if (_gameManager._player._CurrentLevel != 9 && _gameManager._player._CurrentLevel != 19 && _gameManager._player._CurrentLevel < 23 || _gameUnitscript._enemyTag == "Player") {
                    gameunitscript._disabledCountDown = (_disableTime * gameunitscript._spellResistance);
                    particle.transform.GetChild(0).gameObject.SetActive(true);
                    // The effect is hidden once the stun duration has passed. For example, a spell
                    // resistance of 0.5 gives a 0.75 stun and then the effect is hidden.
                    StartCoroutine(GenericMethodVoidCallDelay(gameunitscript._disabledCountDown, SetInActiveSpell, particle, false));
                } else {
                    gameunitscript._disabledCountDown = (_disableTime * 0.2f);
                    particle.transform.GetChild(0).gameObject.SetActive(true);
                    StartCoroutine(GenericMethodVoidCallDelay(gameunitscript._disabledCountDown, SetInActiveSpell, particle, false));
                }


                _gameUnitscript.TakeEnemyHealthDamage(gameunitscript.gameObject, (_extradamage * gameunitscript._spellResistance), _gameUnitscript._attackType);
            }
        }

        public override void UnitDead() {
            base.UnitDead();
            _multipleParticleOnTargetEffectObjectList.ForEach(x => { x.transform.GetChild(0).gameObject.SetActive(false); });
        }

        void SetInActiveSpell(GameObject particle, bool isActive) {
            if (particle)
                particle.transform.GetChild(0).gameObject.SetActive(isActive);
        }

        void SetInActiveSpell(GameObject o) {
            if (o)
                o.transform.GetChild(0).gameObject.SetActive(false);
        }

        public override void Initialise() {
            base.Initialise();
            _multipleParticleOnTargetEffectObjectList.ForEach(x => { x.transform.GetChild(0).gameObject.SetActive(false); });
        }
    }

    /// <summary>
    /// Start runs the base setup first and then overrides the values, giving a stun of 3, 45 extra
    /// damage and a 35% chance.
    /// </summary>
    class KnockOutAttackAbility : ClubSmashAttackAbility {

        protected override void Start() {
            base.Start();
            _disableTime = 3.0f;
            _extradamage = 45;
            _chanceOfAttack = 35;
        }
    }
}
