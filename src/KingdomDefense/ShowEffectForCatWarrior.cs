/*
 * Asks for a 0.1-second particle effect on each spell execution, and the coroutine asks for a
 * 0.2-second one after its delay.
 */
using System.Collections;

namespace KingdomDefense
{
	class ShowEffectForCatWarrior : AttackAbility
	{
		public ShowEffectForCatWarrior()
		{
			
		}

		protected override void ExecuteSpellRoutine()
		{
			_gameUnitscript.BroadcastMessage("ShowParticleEffectWithTimer", 0.1f);
		}

		public IEnumerator ShowParticleEffectForShortTime(float delay)
		{
			yield return new UnityEngine.WaitForSeconds(delay);
			_gameUnitscript.BroadcastMessage("ShowParticleEffectWithTimer", 0.2f);
		}
	}
}
