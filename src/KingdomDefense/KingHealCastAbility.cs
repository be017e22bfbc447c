/*
 * Heals the king once per permission, but only when he is attacking, has charges and is at or
 * below 40% health. It adds a flat amount of health, clamps it to the maximum, and refreshes the
 * health bar.
 */
using UnityEngine;

namespace KingdomDefense
{
  class KingHealCastAbility : CastAbility
  {
    private KingPlayerUnitScript _kingPlayerUnitScript;

    public KingHealCastAbility()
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
        _kingPlayerUnitScript = (KingPlayerUnitScript)_gameUnitscript;
      }

      // For example, with max health 100000 the threshold is 40000, so the spell can't fire at
      // 45000.
      if (_kingPlayerUnitScript._allowHealSpell && _kingPlayerUnitScript._healSpellCount > 0 && _kingPlayerUnitScript._isAttacking && _kingPlayerUnitScript._currentHealth <= _kingPlayerUnitScript._maxHealth * 0.4)
      {
        AudioClip audiClip = (AudioClip)Resources.Load("Audio/Power_Pick_Up_06", typeof(AudioClip));
        GameManager.PlayClipAt(audiClip, transform.position, 0.7f, 40);

        _kingPlayerUnitScript._currentHealth += 20000;
        // For example, max 30000 and current 12000 gives 32000, which is clamped to 30000.
        if (_kingPlayerUnitScript._currentHealth > _kingPlayerUnitScript._maxHealth)
        {
          _kingPlayerUnitScript._currentHealth = _kingPlayerUnitScript._maxHealth;
        }

        // The bar is refreshed after clamping so it never shows more than full health.
        _kingPlayerUnitScript.UpdateKingHealthBar();

        _kingPlayerUnitScript._healSpellCount--;
        _kingPlayerUnitScript._allowHealSpell = false;
      }
    }
  }
}
