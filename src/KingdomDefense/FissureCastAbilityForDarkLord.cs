/*
 * Overrides Start without calling base.Start, so no effect pool is built, the mode stays None and
 * the level factor stays 1. It only attaches a stomp particle 1 unit above the unit.
 */
using UnityEngine;

namespace KingdomDefense
{
    class FissureCastAbilityForDarkLord : FissureCastAbility
    {
        protected override void Start()
        {
            originalPos = new Vector3(0, 2, 0);
            _spellParticleGameObject = (GameObject)Instantiate(Resources.Load("SpellParticles/KingStomp"));
            _spellParticleGameObject.transform.position = gameObject.transform.position + new Vector3(0, 1, 0);
            _spellParticleGameObject.transform.parent = gameObject.transform;
            _spellParticleGameObject.gameObject.transform.SetAsFirstSibling();
        }
    }
}
