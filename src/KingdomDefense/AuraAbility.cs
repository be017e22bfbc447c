/*
 * Aura abilities that buff the owner and its allies, or weaken enemies, found in the owner's area
 * lists. Each aura writes a stat only when the unit's current value is weaker than the aura's
 * value, and writing restarts that stat's countdown (3 or 4 seconds), so a stronger effect is
 * never lowered. Frost auras check every frame. The other auras run one check at a time, scheduled
 * 1 or 1.5 seconds ahead and guarded by _allowCheckForEvery1SecInterval. The Advanced classes keep
 * the base behaviour and change only one value.
 */
using System.Linq;
using UnityEngine;

namespace KingdomDefense
{
    class AdvancedFrostAura : FrostAura
    {
        protected override void Start()
        {
            base.Start();
            // This is set after base.Start, so it replaces the base -0.4 slow.
            _extraSlowMoveSpeed = -0.6f;
        }
    }

    class AdvancedFrostShieldAura : FrostShieldAura
    {
        protected override void Start()
        {
            base.Start();
            _returnDamagePerAttack = 0.1f;
        }
    }

    class AdvancedTelescopeDamageAura : TelescopeDamageAura
    {
        public override void Attack()
        {
            base.Attack();
            // The raised 16% applies only once Attack has been called; until then the base 8% is
            // used.
            _extraDamageInPercentage = 0.16f;
        }
    }

    class CommandAura : AuraAblity
    {
        public float _extraDamageInPercentage = 0.15f;

        protected override void Update()
        {
            // Clearing the flag before scheduling keeps only one delayed check pending; CheckAura
            // sets the flag back.
            if (_allowCheckForEvery1SecInterval)
            {
                _allowCheckForEvery1SecInterval = false;
                StartCoroutine(GameManager.GenericMethodVoidCallDelay(1f, CheckAura));
            }
        }

        private void CheckAura()
        {
            _allowCheckForEvery1SecInterval = true;
            OnUpdateIntervalStage();
            // Values are raised only when lower. An ally at 10% goes to 15% with a fresh 3-second
            // countdown, while an ally at 20% is left alone and its countdown is not refreshed.
            if (_gameUnitscript._attackDamagExtra < _extraDamageInPercentage)
            {
                _gameUnitscript._attackDamagExtra = _extraDamageInPercentage;
                _gameUnitscript._attackDamageCountDown = 3f;
            }
            // Iterates a snapshot of the living allies taken before any change.
            foreach (var list in _gameUnitscript._aoeSpelltargetAllyList.Where(x => !GameBaseUnitScript.IsDead(x)).ToList())
            {
                var unitscript = list.GetComponent<GameBaseUnitScript>();
                if (unitscript._attackDamagExtra < _extraDamageInPercentage)
                {
                    unitscript._attackDamagExtra = _extraDamageInPercentage;
                    unitscript._attackDamageCountDown = 3f;
                }
            }
        }
    }

    class FrostAura : AuraAblity
    {
        /// <summary>
        /// Slows are negative, so a stronger slow is a smaller number.
        /// </summary>
        public float _extraSlowMoveSpeed = -0.4f;

        protected override void Update()
        {
            OnUpdateIntervalStage();
            foreach (var list in _gameUnitscript._aoespelltargetEnemyList)
            {
                if (!GameBaseUnitScript.IsDead(list))
                {
                    var unitscript = list.GetComponent<GameBaseUnitScript>();
                    // Immune enemies are skipped entirely.
                    if (unitscript._isImmunity)
                    {
                        continue;
                    }
                    // An enemy at -0.2 is pushed to -0.4 with a 3-second countdown, while one
                    // already at -0.5 keeps its slow.
                    if (unitscript._moveSpeedReduction > _extraSlowMoveSpeed)
                    {
                        unitscript._moveSpeedReduction = _extraSlowMoveSpeed;
                        unitscript._moveSpeedReductionCountDown = 3f;
                    }
                }
            }
        }
    }

    class FrostShieldAura : AuraAblity
    {
        public float _returnDamagePerAttack = 0.05f;

        protected override void Update()
        {
            OnUpdateIntervalStage();
            foreach (var list in _gameUnitscript._aoespelltargetEnemyList)
            {
                if (!GameBaseUnitScript.IsDead(list))
                {
                    var unitscript = list.GetComponent<GameBaseUnitScript>();
                    if (unitscript._isImmunity)
                    {
                        continue;
                    }
                    // An enemy gets this return-damage value only if its own is lower, which also
                    // renews a 3-second countdown.
                    if (unitscript._spelledReturnDamagPerAttack < _returnDamagePerAttack)
                    {
                        unitscript._spelledReturnDamagPerAttack = _returnDamagePerAttack;
                        unitscript._spelledReturnDamagePerAttackCountDown = 3f;
                    }
                }
            }
        }
    }

    class ResilienceAura : AuraAblity
    {
        public float _armourAura = 3f;

        protected override void Update()
        {
            if (_allowCheckForEvery1SecInterval)
            {
                _allowCheckForEvery1SecInterval = false;
                StartCoroutine(GameManager.GenericMethodVoidCallDelay(1f, CheckAura));
            }
        }

        private void CheckAura()
        {
            _allowCheckForEvery1SecInterval = true;
            // A flat armour bonus rather than a percentage, given to the owner and living allies
            // under the same only-if-lower rule.
            if (_gameUnitscript._armourExtra < _armourAura)
            {
                _gameUnitscript._armourExtra = _armourAura;
                _gameUnitscript._armourCountDown = 3f;
            }
            foreach (var list in _gameUnitscript._aoeSpelltargetAllyList.Where(x => !GameBaseUnitScript.IsDead(x)).ToList())
            {
                var unitscript = list.GetComponent<GameBaseUnitScript>();
                if (unitscript._armourExtra < _armourAura)
                {
                    unitscript._armourExtra = _armourAura;
                    unitscript._armourCountDown = 3f;
                }
            }
        }
    }

    class SwiftnessAura : AuraAblity
    {
        public float _extraMovementPercentage = 0.15f;

        protected override void Update()
        {
            if (_allowCheckForEvery1SecInterval)
            {
                _allowCheckForEvery1SecInterval = false;
                StartCoroutine(GameManager.GenericMethodVoidCallDelay(1f, CheckAura));
            }
        }

        private void CheckAura()
        {
            _allowCheckForEvery1SecInterval = true;
            OnUpdateIntervalStage();
            if (_gameUnitscript._moveSpeedExtra < _extraMovementPercentage)
            {
                _gameUnitscript._moveSpeedExtra = _extraMovementPercentage;
                _gameUnitscript._moveSpeedCountDown = 3f;
            }
            foreach (var list in _gameUnitscript._aoeSpelltargetAllyList.Where(x => !GameBaseUnitScript.IsDead(x)).ToList())
            {
                var unitscript = list.GetComponent<GameBaseUnitScript>();
                if (unitscript._moveSpeedExtra < _extraMovementPercentage)
                {
                    unitscript._moveSpeedExtra = _extraMovementPercentage;
                    unitscript._moveSpeedCountDown = 3f;
                }
            }
        }
    }

    class TelescopeDamageAura : AuraAblity
    {
        public float _extraDamageInPercentage = 0.08f;

        protected override void Update()
        {
            if (_allowCheckForEvery1SecInterval)
            {
                _allowCheckForEvery1SecInterval = false;
                // This aura checks every 1.5 seconds with a 4-second countdown, longer than the
                // other interval auras.
                StartCoroutine(GameManager.GenericMethodVoidCallDelay(1.5f, CheckAura));
            }
        }

        private void CheckAura()
        {
            _allowCheckForEvery1SecInterval = true;
            // The owner always gets the full bonus, whatever its attack range.
            if (_gameUnitscript._attackDamagExtra < _extraDamageInPercentage)
            {
                _gameUnitscript._attackDamagExtra = _extraDamageInPercentage;
                _gameUnitscript._attackDamageCountDown = 4f;
            }
            foreach (var list in _gameUnitscript._aoeSpelltargetAllyList)
            {
                if (!GameBaseUnitScript.IsDead(list))
                {
                    var unitscript = list.GetComponent<GameBaseUnitScript>();
                    // Ranged allies get the full bonus and others get three quarters: 8% gives 6%,
                    // and the advanced 16% gives 12%.
                    if (unitscript._isRange)
                    {
                        if (unitscript._attackDamagExtra < _extraDamageInPercentage)
                        {
                            unitscript._attackDamagExtra = _extraDamageInPercentage;
                            unitscript._attackDamageCountDown = 4f;
                        }
                    }
                    else
                    {
                        if (unitscript._attackDamagExtra < _extraDamageInPercentage * 0.75f)
                        {
                            unitscript._attackDamagExtra = _extraDamageInPercentage * 0.75f;
                            unitscript._attackDamageCountDown = 4f;
                        }
                    }
                }
            }
        }
    }
}
