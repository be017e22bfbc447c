/*
 * Splashes part of the unit's attack damage onto enemies standing close to its current target.
 * Awake sizes the base class's hit-effect pool at ten and sets its path. Start creates an electric
 * splash effect sourced 1.2 units above the unit and parents it under this object. Each spell
 * execution picks area-list enemies near the closest enemy and skips immune ones. It deals 15.5
 * percent of attack damage scaled by spell resistance, using the unit's attack type, and replays a
 * pooled effect at each head.
 */
using UnityEngine;
using System.Linq;

namespace KingdomDefense
{
	class SmallSplashAttackAbility : AttackAbilityWithTargetAndSourceEffect
	{
		public SmallSplashAttackAbility()
		{ }

        protected void Awake()
        {
            _multipleParticleTargetEffectCount = 10;
            _multiParticleTargetEffectPath = "SpellParticles/OnTargetEffectSplashOnTarget_BuilInSpell";
        }

		protected override void Start()
		{
			base.Start();
			_spellParticleGameObject = (GameObject)Instantiate(Resources.Load("SpellParticles/EletricBallSplash"));
            _sourcePosGameObject = _gameUnitscript.gameObject;
            // The offset raises the source point 1.2 units above the unit's pivot.
            _sourceVectorOffset = new Vector3(0, 1.2f, 0);

			ResetPosition();
            _spellParticleGameObject.transform.parent = gameObject.transform;
            _spellParticleGameObject.gameObject.transform.SetAsFirstSibling();
		}

        protected override void ExecuteSpellRoutine()
        {
            var aoeTargetList = _gameUnitscript._aoespelltargetEnemyList.Where(x => !GameBaseUnitScript.IsDead(x)
                                                                               && x != _gameUnitscript._closestAttackingEnemy
                                                                               && (x.transform.position - _gameUnitscript._closestAttackingEnemy.transform.position).sqrMagnitude < 4.5f)
                                                                        .ToList();
            for (int i = 0; i < aoeTargetList.Count; i++)
            {
                var enemy = aoeTargetList[i];
                if (!GameBaseUnitScript.IsDead(enemy))
                {
                    var targetComponent = enemy.GetComponent<GameBaseUnitScript>();
                    if (targetComponent._isImmunity)
                    {
                        continue;
                    }
                    // For example, attack damage 100 and resistance 0.8 give 100 × 0.155 × 0.8 =
                    // 12.4.
                    _gameUnitscript.TakeEnemyHealthDamage(enemy, _gameUnitscript.GetAttackDamage() * 0.155f * targetComponent._spellResistance, _gameUnitscript._attackType);
                    // Effects are matched by list index, so targets past the pool size get none
                    // and an immune target's slot stays unused.
                    if (i < _multipleParticleOnTargetEffectObjectList.Count && _multipleParticleOnTargetEffectObjectList[i] != null)
                    {
                        _multipleParticleOnTargetEffectObjectList[i].transform.position = targetComponent.GetHeadPosition();

                        _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Stop();
                        _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Play();
                    }
                }
            }
        }
	}
}
