/*
 * A defence ability that cuts incoming hits. On a 35% roll, 50 is subtracted from the attacker's
 * damage, and hits of 50 or less are dropped entirely. A coroutine started in Start broadcasts a
 * particle cue after five seconds.
 */
using UnityEngine;
using System.Collections;

namespace KingdomDefense
{
  class HardenArmourAbility : DefenseAbility
  {
    public HardenArmourAbility()
    {
    }

    protected override void Start()
    {
      base.Start();

      StartCoroutine(ShowParticleEffectDelay(5f));
    }

    public IEnumerator ShowParticleEffectDelay(float delay)
    {
      // Five seconds after Start, "PlayParticle" is sent to every component on the unit's object
      // and its children.
      yield return new WaitForSeconds(delay);

      _gameUnitscript.gameObject.BroadcastMessage("PlayParticle");
    }

    /// <summary>
    /// Overridden as empty, so no attack-interval behaviour runs for this ability.
    /// </summary>
    public override void ReadyInAttackIntervalStage()
    {
    }

    public override float TakeDamageAbility(GameObject enemy)
    {
		float damage = 0;

		GameBaseUnitScript gameBaseUnitScript = enemy.GetComponent<GameBaseUnitScript>();
		float attackDamage = gameBaseUnitScript.GetAttackDamage();

		int rNum = GameBaseUnitScript.S_myRandom.Next(1, 101);
		// Rolls 1 to 35 of 1 to 100 trigger the reduction. For example, attack 80 deals 30, while
		// attack 40 deals nothing and returns 0.
		if (rNum <= 35)
		{
		  if (attackDamage > 50)
		  {
			damage = gameBaseUnitScript.TakeEnemyHealthDamage(_gameUnitscript.gameObject, attackDamage - 50, gameBaseUnitScript._attackType);
		  }
		}
		else
		{
		  damage = gameBaseUnitScript.TakeEnemyHealthDamage(_gameUnitscript.gameObject, attackDamage, gameBaseUnitScript._attackType);
		}

		return damage;
    }
  }
}
