/*
 * Area stun spell. Awake sets the stun effect path and a 1.95-second stun, and Start builds the
 * pool and attaches a fissure particle 1 unit above the unit. With warm-up at 0 or above and full
 * mana, Attack plays the particle and a sound, empties mana, and gives each living enemy in the
 * area list a disable countdown and a stun marker above its avatar. Non-immune enemies also get
 * the pooled effect and 90 × level factor × resistance magic damage.
 */
using UnityEngine;
using KingdomDefense;

namespace KingdomDefense
{
    public class FissureCastAbility : CastAbility
    {
        public FissureCastAbility()
        {
        }
        protected void Awake()
        {
            _multiParticleTargetEffectPath = "SpellParticles/OnTargetEffectStun_BuildInSpell";
            _multiParticleTargetEffectCastTime = 1.95f;
        }
        protected override void Start()
        {
            base.Start();
            originalPos = new Vector3(0, 2, 0);
            _spellParticleGameObject = (GameObject)Instantiate(Resources.Load("SpellParticles/FissureWithLessParticles"));
            _spellParticleGameObject.transform.position = gameObject.transform.position + new Vector3(0, 1, 0);
            _spellParticleGameObject.gameObject.transform.parent = gameObject.transform;
            _spellParticleGameObject.gameObject.transform.SetAsFirstSibling();
        }

        public override void ReadyInAttackIntervalStage()
        {
            _initialDelayCastSpell += Time.deltaTime;
        }
        public override void Initialise()
        {
            base.Initialise();
        }
        public override void Attack()
        {
            if (_initialDelayCastSpell >= 0 && _gameUnitscript._currentMana >= _gameUnitscript._maxMana)
            {
                _spellParticleGameObject.transform.position = _gameUnitscript.gameObject.transform.position;
                _spellParticleGameObject.GetComponent<ParticleSystem>().Play();

                AudioClip shoot = (AudioClip)Resources.Load("Audio/EarthShaker2", typeof(AudioClip));
                GameManager.PlayClipAt(shoot, transform.position, 0.7f, 60);
                _gameUnitscript._currentMana = 0;
                // Indexing the list ties pool slot i to enemy i, so enemies beyond the 20-slot
                // pool get no effect.
                for (var i = 0; i < _gameUnitscript._aoespelltargetEnemyList.Count; ++i)
                {
                    var item = _gameUnitscript._aoespelltargetEnemyList[i];
                    if (!GameBaseUnitScript.IsDead(item))
                    {
                        GameBaseUnitScript currentUnit = item.GetComponent<GameBaseUnitScript>();
                        currentUnit._disabledCountDown = _multiParticleTargetEffectCastTime;

                        if (!GameBaseUnitScript.IsDead(item))
                        {
                            const string particleName = "SpellParticles/StunObject";
                            var starObject = (GameObject)Instantiate(Resources.Load(particleName));
                            starObject.transform.position = currentUnit.GetAvatar().transform.position + new Vector3(0, 2, 0);
                            // The marker disappears after the same 1.95 seconds as the stun.
                            Destroy(starObject, currentUnit._disabledCountDown);
                        }
                        // Stun and marker are applied before this check, so immune enemies are
                        // still disabled but take no damage.
                        if (currentUnit._isImmunity)
                        {
                            continue;
                        }

                        if (i < _multipleParticleOnTargetEffectObjectList.Count && _multipleParticleOnTargetEffectObjectList[i])
                        {
                            _multipleParticleOnTargetEffectObjectList[i].transform.position = currentUnit.GetHeadPosition();
                            _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Stop();
                            _multipleParticleOnTargetEffectObjectList[i].GetComponent<ParticleSystem>().Play(true);
                        }

                        // For example, 90 × 1.0 × 0.8 = 72 in normal mode.
                        _gameUnitscript.TakeEnemyHealthDamage(item, 90.0f * _spellDamageLevelModeFactor * currentUnit._spellResistance, AttackType.Magic);
                    }
                }
            }
        }
    }
}
