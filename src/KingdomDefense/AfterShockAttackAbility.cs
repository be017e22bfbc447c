/*
 * An ability that, when run, hits a second enemy near the unit's current closest attacker. It
 * picks that target, moves one on-target particle to the target's head and replays it, then deals
 * magic damage scaled by the target's spell resistance.
 */
using UnityEngine;
using System.Linq;


namespace KingdomDefense
{
	class AfterShockAttackAbility : AttackAbilityWithTargetAndSourceEffect
	{
		private GameObject _secondTarget;
		
		protected void Awake()
		{
			this._multipleParticleTargetEffectCount=1;
			_multiParticleTargetEffectPath="SpellParticles/OnTargetEffectDroidPlane_InBuildSpell";
		}
		
		protected override void Start()
		{
			base.Start ();
			_spellParticleGameObject=this._gameUnitscript.transform.FindChild("DroidPlane/EndTipGun/DroidPlaneParticleHolder").gameObject;;
			_sourcePosGameObject=this._gameUnitscript.transform.FindChild("DroidPlane/EndTipGun").gameObject;;
			ResetPosition();
			_moveSpeed = 20f;
		}
		
		protected override void ExecuteSpellRoutine()
		{
			// From the living, non-immune AOE targets other than the closest attacker, this takes
			// the one nearest to that attacker by squared distance. FirstOrDefault yields null
			// when none qualify, and the ordering needs _closestAttackingEnemy to be set.
			_secondTarget=this._gameUnitscript._aoespelltargetEnemyList.Where (x => !GameBaseUnitScript.IsDead(x) && x != this._gameUnitscript._closestAttackingEnemy && x.GetComponent<GameBaseUnitScript>()._isImmunity ==false).OrderBy (z => (z.transform.position - this._gameUnitscript._closestAttackingEnemy.transform.position).sqrMagnitude).FirstOrDefault();

			if (!GameBaseUnitScript.IsDead (this._secondTarget)) {
				var gbus = (this._secondTarget.GetComponent<GameBaseUnitScript>());

				_multipleParticleOnTargetEffectObjectList[0].transform.position=gbus.GetHeadPosition();
				_multipleParticleOnTargetEffectObjectList[0].GetComponent<ParticleSystem>().Stop();
				_multipleParticleOnTargetEffectObjectList[0].GetComponent<ParticleSystem>().Play();

				// The damage passed is 50 times the resistance; for example, 0.8 gives 40.
				_gameUnitscript.TakeEnemyHealthDamage(this._secondTarget,50*gbus._spellResistance, AttackType.Magic);
			}
		}
	}
}
