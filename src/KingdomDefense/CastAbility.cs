/*
 * Base for mana-driven casts. The first Update after Initialise copies mana from the unit, later
 * Updates add frame time to that local copy, and Initialise sets a random negative warm-up.
 */
using UnityEngine;

namespace KingdomDefense
{
    public class CastAbility : BaseAbility
    {
        protected float _currentMana;
        protected float _maxMana;
        protected bool _setDefault = true;
        protected override void Start()
        {
            base.Start();
        }
        protected override void Update()
        {
            if (_setDefault)
            {
                _currentMana = _gameUnitscript._currentMana;
                _maxMana = _gameUnitscript._maxMana;
                _setDefault = false;
            }
            else
            {
                _currentMana += Time.deltaTime;
            }
        }
        private void Awake()
        {
        }

        public override void Initialise()
        {
            base.Initialise();
            // S_myRandom.Next(-25, -15) is divided by 10, so for example -20 means 2 seconds of
            // warm-up.
            _initialDelayCastSpell = (GameBaseUnitScript.S_myRandom.Next(-25, -15) / 10.0f);
            _setDefault = true;
        }
    }
}
