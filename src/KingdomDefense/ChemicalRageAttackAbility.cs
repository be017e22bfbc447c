/*
 * Start attaches a fire particle to the tip of each hand bone. While the attack-interval stage is
 * ready, both particles play and the unit's extra attack speed is held at 0.95 with a 7.5
 * countdown. Ending the stage stops both particles.
 */
using System;
using UnityEngine;

namespace KingdomDefense {
    class ChemicalRageAttackAbility : AttackAbility {

        ParticleSystem leftHandParticle;
        ParticleSystem rightHandParticle;

        protected override void Start() {
            base.Start();

            // These bone paths must match the model's hierarchy exactly. If FindChild returns
            // null, the parenting below throws a NullReferenceException.
            String leftHand = "Dimples/DimplesRig:Hips/DimplesRig:Spine/DimplesRig:Spine1/DimplesRig:Spine2/DimplesRig:LeftShoulder/DimplesRig:LeftArm/DimplesRig:LeftForeArm/DimplesRig:LeftHand/EndTip";
            String rightHand = "Dimples/DimplesRig:Hips/DimplesRig:Spine/DimplesRig:Spine1/DimplesRig:Spine2/DimplesRig:RightShoulder/DimplesRig:RightArm/DimplesRig:RightForeArm/DimplesRig:RightHand/EndTip";

            GameObject l = (GameObject)(GameObject.Instantiate(Resources.Load("SpellParticles/FireHandRage")));
            GameObject r = (GameObject)(GameObject.Instantiate(Resources.Load("SpellParticles/FireHandRage")));
            l.transform.parent = gameObject.transform.FindChild(leftHand).gameObject.transform;
            r.transform.parent = gameObject.transform.FindChild(rightHand).gameObject.transform;

            // Setting the local position to zero after parenting places each effect exactly on the
            // hand tip.
            l.transform.localPosition = Vector3.zero;
            r.transform.localPosition = Vector3.zero;

            leftHandParticle = l.GetComponent<ParticleSystem>();
            rightHandParticle = r.GetComponent<ParticleSystem>();
        }

        public override void EndAttackIntervalStage() {
            leftHandParticle.Stop();
            rightHandParticle.Stop();
        }

        public override void ReadyInAttackIntervalStage() {
            leftHandParticle.Play();
            rightHandParticle.Play();
            // Each ready call rewrites both values, so repeated calls keep resetting the countdown
            // to 7.5.
            _gameUnitscript._attackSpeedExtra = 0.95f;
            _gameUnitscript._attackSpeedCountDown = 7.5f;
        }
    }
}
