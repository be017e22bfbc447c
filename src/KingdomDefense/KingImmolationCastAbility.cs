/*
 * A damage-over-time aura around the king, driven each frame by Update rather than by Attack.
 * While the spell is allowed and the king is attacking, it ticks about once per second, up to ten
 * times, burning every living, non-immune attacker and replaying a reused particle effect. The
 * first active frame also starts a 10.2-second coroutine that ends the cast: it restores the tick
 * state, spends a charge and clears permission. The _allowResetCastSpell flag keeps that coroutine
 * to one per cast.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace KingdomDefense
{
  class KingImmolationCastAbility : CastAbility
  {
    private KingPlayerUnitScript _kingPlayerUnitScript;
    protected float _timeCooldDownInterval = 1f;
    /// <summary>
    /// This starts equal to the interval, so the first tick fires on the first active frame.
    /// </summary>
    protected float _timeDeltaTimeCount = 1f;
    /// <summary>
    /// Ticks left in the current cast. ResetSpellValue sets it back to 10.
    /// </summary>
    protected int _numberOfTimes = 10;
    protected int _damagePerSecond = 8;
    protected bool _allowResetCastSpell = true;

    public KingImmolationCastAbility()
    {
    }

    protected override void Start()
    {
      base.Start();

      // One particle instance is created up front and moved and replayed on each tick.
      _spellParticleGameObject = (GameObject)Instantiate(Resources.Load("SpellParticles/Immolation"));
    }

    protected override void Update()
    {
      if (!_kingPlayerUnitScript)
      {
        // Bound lazily because the base class supplies _gameUnitscript. The cast throws if the
        // unit is not a KingPlayerUnitScript.
        _kingPlayerUnitScript = (KingPlayerUnitScript)_gameUnitscript;
      }

      if (_kingPlayerUnitScript._allowImmolationSpell && _kingPlayerUnitScript._immolationSpellCount > 0 && _kingPlayerUnitScript._isAttacking)
      {
        _timeDeltaTimeCount += Time.deltaTime;

        if (_timeDeltaTimeCount >= _timeCooldDownInterval && _numberOfTimes > 0)
        {
          if (_gameManager._player._CurrentLevel > 9)
          {
            // Past level 9 the damage per tick rises to 14, and it stays 14 for this instance.
            _damagePerSecond = 14;
          }

          List<GameObject> attackingEnemyList = _gameUnitscript._attackingEnemyList;
          // The timer is only reset when there are targets, so with no attackers the next tick
          // fires as soon as one appears.
          if (_gameUnitscript._attackingEnemyList.Count > 0)
          {
            _numberOfTimes--;
            _timeDeltaTimeCount = 0f;

            _spellParticleGameObject.transform.position = _gameUnitscript.transform.position;
            _spellParticleGameObject.GetComponent<ParticleSystem>().Play(true);
            AudioClip audiClip = (AudioClip)Resources.Load("Audio/msfx_explosion_2_burn", typeof(AudioClip));
            GameManager.PlayClipAt(audiClip, transform.position, 0.5f, 128);

            foreach (GameObject enemy in attackingEnemyList)
            {
              if (GameBaseUnitScript.IsDead(enemy) == false)
              {
                GameBaseUnitScript gameBaseUnitScript = enemy.GetComponent<GameBaseUnitScript>();

                if (gameBaseUnitScript._isImmunity)
                {
                  continue;
                }

                float spellDamageFactor = _kingPlayerUnitScript._extraSpellDamageFactor;
                // Units whose names start with "SpawnCreep" have the king's spell factor capped at
                // 5. For example, 8 per tick with factor 7 becomes 8 × 5 = 40 before mode and
                // resistance are applied.
                if (_kingPlayerUnitScript._extraSpellDamageFactor > 5f && gameBaseUnitScript.name.StartsWith("SpawnCreep"))
                {
                  spellDamageFactor = 5.0f;
                }
                _gameUnitscript.TakeEnemyHealthDamage(enemy, _damagePerSecond * spellDamageFactor * _spellDamageLevelModeFactor * gameBaseUnitScript._spellResistance, AttackType.Magic);
              }
            }
          }
        }

        if (_allowResetCastSpell)
        {
          _allowResetCastSpell = false;
          // Ten ticks one second apart finish within the 10.2-second window, after which the cast
          // is torn down.
          StartCoroutine(ResetSpellValue(10.2f));
        }
      }
    }

    public override void CompleteLevel()
    {
      // Stops the aura particles when the level ends.
      _spellParticleGameObject.GetComponent<ParticleSystem>().Stop(true);
    }

    public IEnumerator ResetSpellValue(float delay)
    {
      yield return new WaitForSeconds(delay);

      _numberOfTimes = 10;
      _timeCooldDownInterval = 1f;
      _timeDeltaTimeCount = 1f;

      _allowResetCastSpell = true;

      _kingPlayerUnitScript._immolationSpellCount--;
      _kingPlayerUnitScript._allowImmolationSpell = false;

      _spellParticleGameObject.GetComponent<ParticleSystem>().Stop(true);
    }
  }
}
