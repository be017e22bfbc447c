/*
 * Casts the king's armour buff. It lazily binds to the unit as a KingPlayerUnitScript, then, if
 * the spell is allowed, charges remain and the king is attacking, it plays a sound and sets extra
 * armour and its countdown.
 */
using UnityEngine;

namespace KingdomDefense
{
  class KingArmourCastAbility : CastAbility
  {
    private KingPlayerUnitScript _kingPlayerUnitScript;

    public KingArmourCastAbility()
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

      if (_kingPlayerUnitScript._allowArmourSpell && _kingPlayerUnitScript._armourSpellCount > 0 && _kingPlayerUnitScript._isAttacking)
      {
        AudioClip audiClip = (AudioClip)Resources.Load("Audio/msfx_chrono_latency_pitch", typeof(AudioClip));
        GameManager.PlayClipAt(audiClip, transform.position, 0.8f, 60);

        _kingPlayerUnitScript._armourExtra = 10.0f;
        _kingPlayerUnitScript._armourCountDown = 9.75f;
        _kingPlayerUnitScript._armourSpellCount--;
        // Each cast uses one charge and clears the permission flag, so the spell can't fire again
        // until that flag is set true again.
        _kingPlayerUnitScript._allowArmourSpell = false;

        // Tells components on this object and its children how long the armour lasts.
        BroadcastMessage("KingArmourSpell", _kingPlayerUnitScript._armourCountDown);
      }
    }
  }
}
