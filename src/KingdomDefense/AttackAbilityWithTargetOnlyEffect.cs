/*
 * Base for abilities whose effect appears only at the target; it holds an offset (two units up by
 * default) and timing values for subclasses, and resetting only withdraws permission to show the
 * effect.
 */
using UnityEngine;

namespace KingdomDefense
{
    public abstract class AttackAbilityWithTargetOnlyEffect : AttackAbility
    {
        protected Vector3 _targetVectorOffset = new Vector3(0f, 2f, 0f);
        protected float _timeToHitTarget;

        protected Vector3 _targetedOjbectVector;

        public float _timeEffect = 1f;
        public bool _isAllowToShowEffect;

        protected AttackAbilityWithTargetOnlyEffect()
        {

        }

        protected override void Start()
        {
            base.Start();
        }


        protected override void ResetPosition()
        {
            _isAllowToShowEffect = false;
        }
    }
}
