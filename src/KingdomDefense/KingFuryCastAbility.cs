/*
 * Casts the king's fury buff, which adds attack speed for a countdown. It works like the armour
 * cast: it binds lazily to the king, checks permission, charges and attacking state, then spends a
 * charge and broadcasts the duration.
 */
using UnityEngine;

namespace KingdomDefense
{
  class KingFuryCastAbility : CastAbility
  {
    private KingPlayerUnitScript _kingPlayerUnitScript;

    public KingFuryCastAbility()
    {
    }

    protected override void Start()
    {
      base.Start();
    }

    public override void Attack()
    {
      if (!_kingPlayerUnitScript)
      {
        // The cast throws if the owning unit is not a KingPlayerUnitScript.
        _kingPlayerUnitScript = (KingPlayerUnitScript)_gameUnitscript;
      }

      if (_kingPlayerUnitScript._allowFurySpell && _kingPlayerUnitScript._furySpellCount > 0 && _kingPlayerUnitScript._isAttacking)
      {
        AudioClip audiClip = (AudioClip)Resources.Load("Audio/sfx_shield", typeof(AudioClip));
        GameManager.PlayClipAt(audiClip, transform.position, 0.8f, 60);

        _kingPlayerUnitScript._attackSpeedExtra = 1.125f;
        _kingPlayerUnitScript._attackSpeedCountDown = 7.0f;
        _kingPlayerUnitScript._furySpellCount--;
        // Clearing the flag blocks a second cast until the flag is set again.
        _kingPlayerUnitScript._allowFurySpell = false;

        BroadcastMessage("KingFurySpell", _kingPlayerUnitScript._attackSpeedCountDown);
      }
    }
  }
}
