/*
 * A chain-lightning burst cast from Attack. Awake sets up the per-target particle settings. On a
 * permitted cast it spends a charge, empties mana, and picks up to eight living attackers nearest
 * the closest attacking enemy. It then plays a strike effect on each target and deals magic damage
 * to every target that isn't immune. ResetSpellCoolDown is a timed coroutine that adjusts the
 * charge count and the permission flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace KingdomDefense
{
  class KingLightningCastAbility : CastAbility
  {
    private KingPlayerUnitScript _kingPlayerUnitScript;
    private int _damage = 55;

    public KingLightningCastAbility()
    {
    }

    /// <summary>
    /// Runs before Start, so these base fields are set before any setup that reads them.
    /// </summary>
    protected void Awake()
    {
      // Allows ten effect slots, although at most eight targets are ever hit.
      _multipleParticleTargetEffectCount = 10;
      _multiParticleTargetEffectPath = "SpellParticles/OnTargetEffectLightingStrike_BuildInSpell";
      _multiParticleTargetEffectCastTime = 1.2f;
    }

    public override void Attack()
    {
      if (!_kingPlayerUnitScript)
      {
        _kingPlayerUnitScript = (KingPlayerUnitScript)_gameUnitscript;
      }

      if (_kingPlayerUnitScript.__allowLightningSpell && _kingPlayerUnitScript._lightningSpellCount > 0 && _kingPlayerUnitScript._isAttacking)
      {
        _kingPlayerUnitScript._lightningSpellCount--;
        // The charge and permission are spent before any damage is dealt.
        _kingPlayerUnitScript.__allowLightningSpell = false;

        _currentMana = 0;

        // Targets are sorted by distance to _closestAttackingEnemy, which comes first at distance
        // 0, so that field must be set whenever a living attacker exists. With no living attackers
        // the list is empty and nothing is hit.
        List<GameObject> attackingEnemyList = _gameUnitscript._attackingEnemyList.Where(x => GameBaseUnitScript.IsDead(x) == false).OrderBy(z => Vector3.Distance(z.transform.position, _gameUnitscript._closestAttackingEnemy.transform.position)).Take(8).ToList();
        int i = 0;

        AudioClip audiClip = (AudioClip)Resources.Load("Audio/EarthShaker1", typeof(AudioClip));
        AudioClip audiClip1 = (AudioClip)Resources.Load("Audio/msfx_explosion_3_explode", typeof(AudioClip));
        GameManager.PlayClipAt(audiClip, transform.position, 1f, 60);
        GameManager.PlayClipAt(audiClip, transform.position, 0.8f, 60);
        GameManager.PlayClipAt(audiClip1, transform.position, 0.8f, 59);

        for (i = 0; i < attackingEnemyList.Count; i++)
        {
          GameObject enemy = attackingEnemyList[i];

          // Checked again because a target can be killed by an earlier strike in this loop.
          if (GameBaseUnitScript.IsDead(enemy) == false)
          {
            GameBaseUnitScript gameBaseUnitScript = enemy.GetComponent<GameBaseUnitScript>();

            if (gameBaseUnitScript._isImmunity)
            {
              continue;
            }

            // Effect slot i matches target i. Immune targets skip both the effect and the damage.
            if (i < _multipleParticleOnTargetEffectObjectList.Count)
            {
              if (_multipleParticleOnTargetEffectObjectList[i])
              {
                _multipleParticleOnTargetEffectObjectList[i].transform.position = gameBaseUnitScript.GetHeadPosition();

                _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Stop();
                _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Play(true);
              }
            }

            float spellDamageFactor = _kingPlayerUnitScript._extraSpellDamageFactor;
            if (_kingPlayerUnitScript._extraSpellDamageFactor > 5f && gameBaseUnitScript.name.StartsWith("SpawnCreep"))
            {
              spellDamageFactor = 5.0f;
            }
            // Damage is 55 × spell factor (capped at 5 for "SpawnCreep" units) × spell resistance
            // × level-mode factor.
            _gameUnitscript.TakeEnemyHealthDamage(enemy, _damage * spellDamageFactor * gameBaseUnitScript._spellResistance * _spellDamageLevelModeFactor, AttackType.Magic);
          }
        }
      }
    }

    /// <summary>
    /// After the delay it takes another charge and sets the permission flag back to true.
    /// </summary>
    public IEnumerator ResetSpellCoolDown(float delay)
    {
      yield return new WaitForSeconds(delay);

      _kingPlayerUnitScript._lightningSpellCount--;
      _kingPlayerUnitScript.__allowLightningSpell = true;
    }
  }
}
