/*
 * A ground stomp cast from Attack. It stuns every living attacker, shows a stun marker and a head
 * effect on each, and deals magic damage to those that aren't immune. Awake sets the stun time
 * before Start runs. Start creates one stomp particle that is reused on each cast. The charge and
 * permission are spent only after the whole loop.
 */
using UnityEngine;
using System.Collections;

namespace KingdomDefense
{
  class KingStompCastAbility : CastAbility
  {
    private KingPlayerUnitScript _kingPlayerUnitScript;
    private int _damage = 35;

    public KingStompCastAbility()
    {
    }

    protected void Awake()
    {
      _multiParticleTargetEffectPath = "SpellParticles/OnTargetEffectStun_BuildInSpell";
      // This value also sets each enemy's disabled countdown and the lifetime of its stun marker.
      _multiParticleTargetEffectCastTime = 4.5f;
    }

    protected override void Start()
    {
      base.Start();

      _spellParticleGameObject = (GameObject)Instantiate(Resources.Load("SpellParticles/KingStomp"));
    }

    public override void Attack()
    {
      if (!_kingPlayerUnitScript)
      {
        _kingPlayerUnitScript = (KingPlayerUnitScript)_gameUnitscript;
      }

      if (_kingPlayerUnitScript._allowStompSpell && _kingPlayerUnitScript._stompSpellCount > 0 && _kingPlayerUnitScript._isAttacking)
      {
        // A cast resets mana to zero.
        _currentMana = 0;

        AudioClip audiClip = (AudioClip)Resources.Load("Audio/EarthShaker2", typeof(AudioClip));
        GameManager.PlayClipAt(audiClip, transform.position, 0.8f, 128);

        _spellParticleGameObject.transform.position = _gameUnitscript.transform.position;
        _spellParticleGameObject.GetComponent<ParticleSystem>().Play(true);
        // Unlike the lightning cast, this walks the whole attacker list with no cap on targets.
        for (int i = 0; i < _gameUnitscript._attackingEnemyList.Count; i++)
        {
          GameObject enemy = _gameUnitscript._attackingEnemyList[i];

          if (GameBaseUnitScript.IsDead(enemy) == false)
          {
            GameBaseUnitScript gameBaseUnitScript = enemy.GetComponent<GameBaseUnitScript>();

            // The stun is applied before the immunity check, so immune enemies are still disabled
            // and marked but take no damage.
            gameBaseUnitScript._disabledCountDown = _multiParticleTargetEffectCastTime;
            string onPlayerParticlePath = "SpellParticles/StunObject";
            // Each stunned enemy gets its own stun marker, placed 2 units above its avatar and
            // destroyed when the stun ends.
            GameObject onPlayerEffectObject1 = (GameObject)Instantiate(Resources.Load(onPlayerParticlePath));
            onPlayerEffectObject1.transform.position = gameBaseUnitScript.GetAvatar().transform.position + new Vector3(0f, 2f, 0f);
            Destroy(onPlayerEffectObject1, gameBaseUnitScript._disabledCountDown);

            // The slot index follows the enemy's position in the full list, so a dead enemy leaves
            // its slot unused.
            if (i < _multipleParticleOnTargetEffectObjectList.Count)
            {
              if (_multipleParticleOnTargetEffectObjectList[i])
              {
                _multipleParticleOnTargetEffectObjectList[i].transform.position = gameBaseUnitScript.GetHeadPosition();

                _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Stop();
                _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Play(true);
              }
            }

            if (gameBaseUnitScript._isImmunity)
            {
              continue;
            }

            float spellDamageFactor = _kingPlayerUnitScript._extraSpellDamageFactor;
            if (_kingPlayerUnitScript._extraSpellDamageFactor > 5f && gameBaseUnitScript.name.StartsWith("SpawnCreep"))
            {
              spellDamageFactor = 5.0f;
            }
            // Damage is 35 × spell factor (capped at 5 for "SpawnCreep" units) × level-mode factor
            // × spell resistance.
            _gameUnitscript.TakeEnemyHealthDamage(enemy, _damage * spellDamageFactor * _spellDamageLevelModeFactor * gameBaseUnitScript._spellResistance, AttackType.Magic);
          }

        }

        _kingPlayerUnitScript._stompSpellCount--;
        _kingPlayerUnitScript._allowStompSpell = false;
      }
    }

    /// <summary>
    /// After the delay it takes another charge and keeps the permission flag false.
    /// </summary>
    public IEnumerator ResetSpellCoolDown(float delay)
    {
      yield return new WaitForSeconds(delay);

      _kingPlayerUnitScript._stompSpellCount--;
      _kingPlayerUnitScript._allowStompSpell = false;
    }
  }
}
