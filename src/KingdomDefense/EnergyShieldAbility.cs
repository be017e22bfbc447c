/*
 * Defense ability that turns its unit's mana into a shield. Update regenerates mana each frame,
 * faster once the unit is upgraded, and caps it at the maximum. TakeDamageAbility then spends mana
 * to absorb a hit and returns 0, or, when mana is too low, lets the full hit through and returns
 * the health damage taken.
 */
using UnityEngine;

namespace KingdomDefense
{
    class EnergyShieldAbility : DefenseAbility
    {
        protected override void Start()
        {
            base.Start();           

        }

        protected override void Update()
        {
            base.Update();

            //every second
            //mana increases 3.33 to 7.33
            if (_gameUnitscript._currentMana < _gameUnitscript._maxMana)
            {
                if (_gameUnitscript._upgraded)
                {
                    _gameUnitscript._currentMana += Time.deltaTime * (22 / 3.0f);
                }
                else
                {
                    _gameUnitscript._currentMana += Time.deltaTime * (10 / 3.0f);
                }                
            }

            // The clamp comes after adding, because one frame's increment can push mana past the
            // maximum.
            if (_gameUnitscript._currentMana > _gameUnitscript._maxMana)
            {
                _gameUnitscript._currentMana = _gameUnitscript._maxMana;
            }
        }

        public override float TakeDamageAbility(GameObject enemy)
        {
            //energyshield will take damage from enemy
            float healthDamageEnemyTake = 0;
            GameBaseUnitScript enemyGameUnit = enemy.GetComponent<GameBaseUnitScript>();
            float damage = enemyGameUnit.GetAttackDamage();

            //if the energy shield mana is more than a quarter of the enemy's damage
            if (_gameUnitscript._currentMana > (damage / 4))
            {
                _gameUnitscript.gameObject.BroadcastMessage("PlayParticleAndEnableChildren");
                // The check compares against damage/4 unrounded, but the cost is rounded up.
                // Damage 30 needs mana above 7.5 and then costs 8, so 10 mana drops to 2.
                _gameUnitscript._currentMana -= Mathf.Ceil(damage / 4.0f);
            }
            //if not
            //deal the complete damage
            else
            {
                // BroadcastMessage reaches every component on the unit's object and its children,
                // switching the shield visuals off before the full hit lands.
                _gameUnitscript.gameObject.BroadcastMessage("StopParitcleAndDisableChildren");

                healthDamageEnemyTake = enemyGameUnit.TakeEnemyHealthDamage(_gameUnitscript.gameObject, damage, enemyGameUnit._attackType);
            }

            // This stays 0 when the shield absorbed the hit.
            return healthDamageEnemyTake;
        }

        public override void OnUpdateIntervalStage()
        {
            base.OnUpdateIntervalStage();
        }
    }
}
