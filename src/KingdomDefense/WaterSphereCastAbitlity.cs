using System.Collections;
using System.Linq;
using UnityEngine;

namespace KingdomDefense
{
    /// <summary>
    /// Gives 5 extra armour for 30 seconds to an ally under attack, or to the caster when no such
    /// ally exists.
    /// </summary>
    class WaterSphereCastAbitlity : CastAbility
    {
        /// <summary>
        /// Never assigned here, so mana resets to 0 after a cast unless a subclass sets it.
        /// </summary>
        protected float _resetManaValue;
        protected float _castTime = 30;

    protected override void Start()
        {
            base.Start();
            Initialise();
        }

        public override void Initialise()
        {
            base.Initialise();

            //set the initiail delay
            _initialDelayCastSpell = GameBaseUnitScript.S_myRandom.Next(-30, -25) / 10.0f;
        }

        public override void ReadyInAttackIntervalStage()
        {
            _initialDelayCastSpell += Time.deltaTime;
        }

        protected override void Update()
        {
            base.Update();
        }

        public override void Attack()
        {
            if (_initialDelayCastSpell >= 0 && _currentMana >= _maxMana)
            {
                //get the first ally that is not dead, and the armour extra is not more than 5
                //and also the target ally is being attacked
                GameObject targetAlly = 
                    _gameUnitscript._aoeSpelltargetAllyList.Where(
                        x => !IsDead(x) 
                        && x.GetComponent<GameBaseUnitScript>()._armourExtra < 5
                        && x.GetComponent<GameBaseUnitScript>()._attackingEnemyList.Count > 0)
                        .FirstOrDefault();
               
                // FirstOrDefault returns null when no ally qualifies, and IsDead is relied on to
                // treat null as dead.
                if (!IsDead(targetAlly))
                {

                    GameBaseUnitScript targetAllyGameScript = targetAlly.GetComponent<GameBaseUnitScript>();
                    // Stops a buff that is already active from being refreshed.
                    if (targetAllyGameScript._armourExtra < 5)
                    {
                        SetArmourAura(targetAlly);
                    }
                }
                //else effect goes to the bast himself
                else if (!IsDead(_gameUnitscript.gameObject)
                    && _gameUnitscript._attackingEnemyList.Count > 0
                    && _gameUnitscript._armourExtra < 5)
                {
                    // The same three conditions apply to the caster: alive, being attacked, and
                    // not already buffed.
                    SetArmourAura(_gameUnitscript.gameObject);
                }
            }
        }

        private void SetArmourAura(GameObject targetAlly)
        {
            GameBaseUnitScript allyGameUnit = targetAlly.GetComponent<GameBaseUnitScript>();

            //set the armour extra and count down
            allyGameUnit._armourCountDown = _castTime;
            // The value is assigned, not added, so armour never stacks beyond 5.
            allyGameUnit._armourExtra = 5;

            
            //reset the mana
            _currentMana = _resetManaValue;

            //instantiate the armour effect
            GameObject newObject = (GameObject)Instantiate(Resources.Load("SpellParticles/ArmourShield"));

            //set the position of armour effect
            newObject.transform.position += allyGameUnit.GetAvatar().transform.position;

            //attach the armour effect to the targeted ally
            newObject.transform.parent = allyGameUnit.GetAvatar().transform;
                    
            //set the z index of the particle
            //so that it will not cut off by unit
            newObject.gameObject.transform.SetAsFirstSibling();

            //play the armour
            newObject.GetComponent<ParticleSystem>().Play();

            // The shield is tracked so CompleteLevel can remove any shield still alive when a
            // level ends.
            _tmpObjectList.Add(newObject);

            //destroy the armour
            Destroy(newObject, _castTime);
        }

        public IEnumerator ResetAttackPartical(float delay)
        {
            yield return new WaitForSeconds(delay);
            ResetPosition();
            _gameUnitscript.gameObject.BroadcastMessage("StopParticle");
        }
        public override void CompleteLevel()
        {
            foreach (var vase in _tmpObjectList)
            {
                // Shields that were already destroyed read as null and are skipped.
                if (vase != null)
                {
                    Destroy(vase);
                }
            }
            _tmpObjectList.Clear();
        }
    }
}
