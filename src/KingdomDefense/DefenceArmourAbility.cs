using System.Collections;
using UnityEngine;

namespace KingdomDefense
{
    /// <summary>
    /// Takes each hit in place of the unit's own damage; ranged attackers deal 80%.
    /// </summary>
    class DefenceArmourAbility : DefenseAbility
    {
        public DefenceArmourAbility()
        {
            
        }

        protected override void Start()
        {
            base.Start();
            // The armour particle starts 8 seconds after Start.
            StartCoroutine(ShowParticleEffectDelay(8));
        }

        public IEnumerator ShowParticleEffectDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            _gameUnitscript.gameObject.BroadcastMessage("PlayParticle");
        }

        public override float TakeDamageAbility(GameObject enemy)
        {
            //armour will damage enemy
            float healthDamageEnemyTake = 0;

            //get the enemy's game unit script 
            GameBaseUnitScript enemyGameUnit = enemy.GetComponent<GameBaseUnitScript>();

            //calculate the damage to be deal
            float damage = enemyGameUnit.GetAttackDamage();

            //deal damage to enemy as if the enemy is attacking this unit
            if (enemyGameUnit._isRange)
            {
                // Example: a ranged attack of 50 deals 40.
                healthDamageEnemyTake =
                    enemyGameUnit.TakeEnemyHealthDamage(_gameUnitscript.gameObject, damage * 0.8f, enemyGameUnit._attackType);
            }
            else
            {
                healthDamageEnemyTake =
                    enemyGameUnit.TakeEnemyHealthDamage(_gameUnitscript.gameObject, damage, enemyGameUnit._attackType);
            }

            return healthDamageEnemyTake;
        }
    }
}
