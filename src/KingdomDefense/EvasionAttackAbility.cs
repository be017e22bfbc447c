/*
 * A defence ability that gives this unit a fixed percent chance to dodge a hit. On a dodge it
 * shows a floating "missed" effect and takes no damage; otherwise the attacker's full damage is
 * applied.
 */
using UnityEngine;

namespace KingdomDefense
{
  class EvasionAttackAbility : DefenseAbility
  {
    /// <summary>
    /// Percent chance to dodge. It is compared against a roll of 1 to 100, so 15 means a 15%
    /// chance.
    /// </summary>
    public float _evasionChance = 15;

    public EvasionAttackAbility()
    {
    }

    public override float TakeDamageAbility(GameObject enemy)
    {
		float damage = 0;

        Vector3 vOffset = new Vector3(0f, 2f, 0f);

		GameBaseUnitScript gameBaseUnitScript = enemy.GetComponent<GameBaseUnitScript>();
		float attackDamage = gameBaseUnitScript.GetAttackDamage();

		// Next(1, 101) yields 1 to 100 inclusive, so rolls 1 to 15 dodge.
		int rNum = GameBaseUnitScript.S_myRandom.Next(1, 101);
		if (rNum <= _evasionChance)
		{
		  // The effect is placed over the attacker's avatar, so it is only spawned while that
		  // avatar is still alive.
		  if (GameBaseUnitScript.IsDead(enemy) == false)
		  {
			Vector3 avatarPos = gameBaseUnitScript.GetAvatar().transform.position + vOffset;

			_particlePath = "SpellParticles/MissedObject";
			_spellParticleGameObject = (GameObject)Instantiate(Resources.Load(_particlePath));
			_spellParticleGameObject.transform.position = avatarPos;
			Destroy(_spellParticleGameObject, 1.5f);
		  }
		}
		else
		{
		  // The attacker's script applies its damage to this unit's object, and that call's result
		  // is what the method returns.
		  damage = gameBaseUnitScript.TakeEnemyHealthDamage(_gameUnitscript.gameObject, attackDamage, gameBaseUnitScript._attackType);
		}

		return damage;
    }
  }
}
