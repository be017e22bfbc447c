/*
 * Ability that, on each Attack, checks every living, non-immune unit in its area-spell target list
 * against a resistance threshold. It writes that threshold into the _spellResistance field of its
 * own _gameUnitscript.
 */
using UnityEngine;

namespace KingdomDefense
{
    class CreepSpellResistanceAbility : AttackAbility
    {
        public CreepSpellResistanceAbility()
        {
            
        }

        public override void Attack()
		{

            //give all the allies in the range a spell resistance 
			foreach (GameObject enemy in _gameUnitscript._aoespelltargetEnemyList)
			{
				if (!IsDead(enemy))
				{
					GameBaseUnitScript enemyGameUnitScript = enemy.GetComponent<GameBaseUnitScript>();

                    if (enemyGameUnitScript._isImmunity)
                    {
                        continue;
                    }

                    // The threshold is 1 minus the document's decimal, so 0.3 gives 0.7, or 0.85
                    // without a document. The write happens only when the checked unit's
                    // resistance is above it.
                    if (enemyGameUnitScript._spellResistance > (_spellDoc != null ? 1 - _spellDoc.ActualValueInDecimal : 0.85f))
                    {
                        if (_spellDoc != null)
						{
							_gameUnitscript._spellResistance = 1- _spellDoc.ActualValueInDecimal; // resistance chance;
						}
						else
						{
							_gameUnitscript._spellResistance = 0.85f; // resistance chance;
						}
					}
				}
			}
		}
    }
}
