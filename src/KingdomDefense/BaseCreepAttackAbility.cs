using UnityEngine;

namespace KingdomDefense
{
    /// <summary>
    /// Creep ability base that turns off the first child particle once the game time passes 16.
    /// </summary>
    class BaseCreepAttackAbility : AttackAbility
    {
        protected bool _showParticle = true;
        protected Vector3 _particleOffSet;

        protected override void Update()
        {
            base.Update();

            //Bug fix : create the red creep spell will include black smoke after some times.
            //The black smoke should only show when the game is lose
            if (_showParticle && ((CreepUnitScript)_gameUnitscript)._gameTimeCount > 16)
            {
                // Runs once, because the flag is cleared at the same time.
                _showParticle = false;
                _spellParticleGameObject.transform.GetChild(0).GetComponent<ParticleSystem>().Stop();

            }
        }
    }
}
