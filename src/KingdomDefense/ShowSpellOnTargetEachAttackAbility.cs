/*
 * On each spell execution, moves the unit's Thunder child to the closest living enemy and
 * broadcasts GunFire with a third of the unit's seconds per hit, for example 0.3 at 0.9 seconds
 * per hit.
 */
using UnityEngine;

namespace KingdomDefense
{
	class ShowSpellOnTargetEachAttackAbility : AttackAbility
	{
		public ShowSpellOnTargetEachAttackAbility()
		{
			
		}
        protected override void Start()
        {
			base.Start();
            _spellParticleGameObject = _spellParticleGameObject = _gameUnitscript.transform.FindChild("Thunder").gameObject;
        }
        protected override void ExecuteSpellRoutine()
        {
            // Nothing happens when the closest enemy is dead.
            if (!GameBaseUnitScript.IsDead(_gameUnitscript._closestAttackingEnemy))
            {
                _spellParticleGameObject.transform.position = _gameUnitscript._closestAttackingEnemy.transform.position;
                _gameUnitscript.gameObject.BroadcastMessage("GunFire", _gameUnitscript.GetOverAllAttackSpeedInSecondPerHit() / 3);
            }
        }
     
	}
}
