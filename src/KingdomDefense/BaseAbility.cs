/*
 * Shared MonoBehaviour base for unit abilities. Start sets the level damage factor and, when a
 * multi-target effect path is set, builds a pool of effect objects and switches to External mode.
 * Attack schedules ExecuteSpellRoutine and ShowSpellRoutine to run half a hit interval later
 * through GenericMethodVoidCallDelay coroutines, each of which waits and then invokes a delegate.
 * Initialise and UnitDead switch the persistent particles on and off; Initialise and
 * DestroyExternalParticles destroy the temporary objects; AssignedBackSpellFromTarget returns or
 * rebuilds pool slots by index. Start reads _gameManager and may read _gameUnitscript, so both
 * must be assigned before it runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using KingdomDefense;
using UnityEngine;

namespace KingdomDefense
{
    public class BaseAbility : MonoBehaviour
    {
        public const float SPELL_RESISTENCE_FOR_AIR_DEFAULT = -0.25f;
        protected GameObject _targetEnemy;
        protected Vector3 originalPos = new Vector3(0, 2, 0);
        /// <summary>
        /// Number of on-target effect instances Start creates. It is 20 unless a subclass changes
        /// it in Awake, as DaggersCastAbility does with 6.
        /// </summary>
        protected int _multipleParticleTargetEffectCount = 20;
        public bool _isAttack = false;
        public bool _isSpellDamage = true;
        public float _spellParticleCastTime = 2.0f;
        public string _particlePath;
        public string _multiParticleTargetEffectPath;
        /// <summary>
        /// Warm-up counter. Subclasses set it negative and add frame time to it, and they cast only
        /// once it reaches 0.
        /// </summary>
        protected float _initialDelayCastSpell = 0;
        public GameObject _spellParticleGameObject;
        /// <summary>
        /// Objects created at runtime, such as clones. Initialise and DestroyExternalParticles
        /// destroy them and then empty the list.
        /// </summary>
        protected List<GameObject> _tmpObjectList = new List<GameObject>();
        public ParticleSystem _particleSystemComponent;
        /// <summary>
        /// Pool of on-target effects, where slot i is used for the i-th target of a cast.
        /// </summary>
        public List<GameObject> _multipleParticleOnTargetEffectObjectList = new List<GameObject>();
        /// <summary>
        /// When true and no explicit cast time is set, a rebuilt effect lasts 0.75 of half a hit
        /// interval.
        /// </summary>
        public bool _multiPartNotAllowOverrideDefaultCastTime = false;
        public List<GameObject> _spellParticleGameObjectList = new List<GameObject>();
        /// <summary>
        /// Start sets this to External whenever a multi-target path is given.
        /// DestroyExternalParticles acts only in that mode.
        /// </summary>
        public SpellDefaultMode _spellDefaultMode = SpellDefaultMode.None;
        /// <summary>
        /// Spell damage multiplier: 1.0 normally and 1.4 in Normalx2 mode. Subclass damage formulas
        /// multiply by it.
        /// </summary>
        public float _spellDamageLevelModeFactor = 1.0f;
        /// <summary>
        /// Lifetime of pooled effect particles. A value of 0 or less means the lifetime comes from
        /// attack speed instead.
        /// </summary>
        public float _multiParticleTargetEffectCastTime = 0;
        public string _spellName;
        public GameBaseUnitScript _gameUnitscript;
        public GameManager _gameManager;
        public SpellDocument _spellDoc;
        protected static bool IsDead(GameObject go) { return GameBaseUnitScript.IsDead(go); }
        /// <summary>
        /// Reactivates the persistent particles, then destroys leftover temporary objects. The null
        /// check skips entries Unity has already destroyed, such as clones that timed out. Emptying
        /// the list afterwards keeps dead references from piling up.
        /// </summary>
        public virtual void Initialise()
        {
            //play any awake particle
            if (_spellParticleGameObject)
            {
                _spellParticleGameObject.SetActive(true);
            }
            foreach (var unit in _spellParticleGameObjectList)
            {
                unit.SetActive(true);
            }
            foreach (var o in _tmpObjectList)
            {
                if (o)
                {
                    Destroy(o);
                }
            }
            _tmpObjectList.RemoveAll(x => true);
        }
        /// <summary>
        /// Acts only in External mode. It destroys the persistent particles, the temporary objects
        /// and the pooled effects. The pool list is not emptied, so its slots become destroyed
        /// references, which AssignedBackSpellFromTarget treats as missing and rebuilds.
        /// </summary>
        public virtual void DestroyExternalParticles()
        {
            if (_spellDefaultMode == SpellDefaultMode.External)
            {
                if (_spellParticleGameObject)
                {
                    Destroy(_spellParticleGameObject);
                }
                foreach (var unit in _spellParticleGameObjectList)
                {
                    Destroy(unit);
                }
                foreach (var o in _tmpObjectList)
                {
                    if (o)
                    {
                        Destroy(o);
                    }
                }
                _tmpObjectList.RemoveAll(x => true);
                foreach (var o in _multipleParticleOnTargetEffectObjectList)
                {
                    if (o)
                    {
                        Destroy(o);
                    }
                }
            }
        }
        /// <summary>
        /// Empty stage hooks that subclasses override as needed.
        /// </summary>
        public virtual void OnUpdateIntervalStage() { }
        public virtual void CoolDownAttackIntervalStage() { }
        public virtual void ReadyInAttackIntervalStage() { }
        /// <summary>
        /// Marks the ability as attacking and, only if the closest enemy is alive, schedules both
        /// routines for half the seconds per hit. For example, at 1.6 s per hit both run 0.8 s
        /// later. The head position is read now, so the visual aims where the enemy stood when the
        /// attack began.
        /// </summary>
        public virtual void Attack()
        {
            _isAttack = true;
            if (GameBaseUnitScript.IsAlive(_gameUnitscript._closestAttackingEnemy))
            {
                StartCoroutine(GenericMethodVoidCallDelay(_gameUnitscript.GetOverAllAttackSpeedInSecondPerHit() / 2.0f, ExecuteSpellRoutine));
                StartCoroutine(GenericMethodVoidCallDelay(_gameUnitscript.GetOverAllAttackSpeedInSecondPerHit() / 2.0f, ShowSpellRoutine, _gameUnitscript._closestAttackingEnemy.GetComponent<GameBaseUnitScript>().GetHeadPosition(), _gameUnitscript._closestAttackingEnemy));
            }
        }
        /// <summary>
        /// Sets the start lifetime of every ParticleSystem on the target and its children. A null
        /// target is ignored.
        /// </summary>
        protected void SetParticleDurationTime(GameObject target, float time)
        {
            if (target)
            {
                foreach (var c in target.transform.gameObject.transform.GetComponentsInChildren<ParticleSystem>())
                {
                    c.startLifetime = time;
                }
            }
        }
        /// <summary>
        /// Returns pool slot index after use. If the slot's object still exists, it is unparented
        /// from the enemy it followed. If the slot is null or destroyed, a new effect is loaded,
        /// named with its index and stored back. An index outside the pool does nothing.
        /// </summary>
        protected void AssignedBackSpellFromTarget(GameObject o, int index)
        {
            if (index < _multipleParticleOnTargetEffectObjectList.Count)
            {
                if (_multipleParticleOnTargetEffectObjectList[index])
                {
                    _multipleParticleOnTargetEffectObjectList[index].transform.parent = null;
                }
                else
                {
                    var effect = (GameObject)Instantiate(Resources.Load(_multiParticleTargetEffectPath));
                    effect.name = effect.name + index;
                    // Lifetime for a rebuilt effect: a positive explicit cast time wins.
                    // Otherwise, only with the flag set, it is 0.75 of half a hit, so 2 s per hit
                    // gives 0.75 s. Without the flag, the prefab's own lifetime is kept.
                    if (_multiParticleTargetEffectCastTime > 0)
                    {
                        SetParticleDurationTime(effect, _multiParticleTargetEffectCastTime);
                    }
                    else
                    {
                        if (_multiPartNotAllowOverrideDefaultCastTime)
                        {
                            SetParticleDurationTime(effect, (_gameUnitscript.GetOverAllAttackSpeedInSecondPerHit() / 2.0f) * 0.75f);
                        }
                    }
                    _multipleParticleOnTargetEffectObjectList[index] = effect;
                    effect.transform.parent = null;
                }
            }
        }


        protected virtual void ExecuteSpellRoutine()
        {
        }
        protected virtual void ShowSpellRoutine(Vector3 targetPosition, GameObject targetObject)
        {

        }
        public virtual void EndAttackIntervalStage() { }
        /// <summary>
        /// Subclasses set the path and count in Awake, which Unity runs before Start, so those
        /// values are already in place when the pool is built here. Each instance is named with its
        /// index.
        /// </summary>
        protected virtual void Start()
        {
            if (_gameManager._gameLevelMode == GameLevelMode.Normalx2)
            {
                _spellDamageLevelModeFactor = 1.4f;
            }
            if (!string.IsNullOrEmpty(_multiParticleTargetEffectPath))
            {
                _spellDefaultMode = SpellDefaultMode.External;
                for (var i = 0; i < _multipleParticleTargetEffectCount; i++)
                {
                    var effect = (GameObject)Instantiate(Resources.Load(_multiParticleTargetEffectPath));
                    effect.name = effect.name + i;
                    _multipleParticleOnTargetEffectObjectList.Add(effect);
                    // Each pooled effect lasts the explicit cast time if positive, otherwise half
                    // the seconds per hit, so 1.6 s per hit gives 0.8 s.
                    if (_multiParticleTargetEffectCastTime > 0)
                    {
                        SetParticleDurationTime(effect, _multiParticleTargetEffectCastTime);
                    }
                    else
                    {
                        SetParticleDurationTime(effect, (_gameUnitscript.GetOverAllAttackSpeedInSecondPerHit()) / 2.0f);
                    }
                }
            }
        }
        protected virtual void Update() { }
        protected virtual void FixedUpdate() { }
        /// <summary>
        /// Deactivates the persistent particles without destroying them; Initialise activates them
        /// again.
        /// </summary>
        public virtual void UnitDead()
        {
            if (_spellParticleGameObject)
            {
                _spellParticleGameObject.SetActive(false);
            }
            foreach (var unit in _spellParticleGameObjectList)
            {
                unit.SetActive(false);
            }
        }
        public virtual void CompleteLevel() { }
        /// <summary>
        /// The default returns 0 for any enemy.
        /// </summary>
        public virtual float TakeDamageAbility(GameObject enemy)
        {
            return 0;
        }
        protected virtual void ResetPosition()
        {
        }

        /// <summary>
        /// Waits delay seconds, then calls the parameterless ResetPosition hook. The float argument
        /// is what selects this overload.
        /// </summary>
        public IEnumerator ResetPosition(float delay)
        {
            yield return new WaitForSeconds(delay);
            ResetPosition();
        }
        /// <summary>
        /// Both StopParitcle coroutines wait delay seconds, then broadcast StopParticle to every
        /// component on the unit's object and its children.
        /// </summary>
        protected IEnumerator StopParitcle(float delay)
        {
            yield return new WaitForSeconds(delay);
            _gameUnitscript.gameObject.BroadcastMessage("StopParticle");
        }
        protected IEnumerator StopParitcle1(float delay)
        {
            yield return new WaitForSeconds(delay);
            _gameUnitscript.gameObject.BroadcastMessage("StopParticle");
        }

        /// <summary>
        /// Each GenericMethodVoidCallDelay overload waits delay seconds and then invokes the
        /// delegate with the arguments fixed when the coroutine was created. They only run when
        /// started with StartCoroutine.
        /// </summary>
        public IEnumerator GenericMethodVoidCallDelay(float delay, Action methodVoidName)
        {
            yield return new WaitForSeconds(delay);
            methodVoidName();
        }
        public IEnumerator GenericMethodVoidCallDelay(float delay, Action<int> methodVoidName, int arg1)
        {
            yield return new WaitForSeconds(delay);
            methodVoidName(arg1);
        }
        public IEnumerator GenericMethodVoidCallDelay(float delay, Action<Vector3> methodVoidName, Vector3 arg1)
        {
            yield return new WaitForSeconds(delay);
            methodVoidName(arg1);
        }
        public IEnumerator GenericMethodVoidCallDelay(float delay, Action<GameObject> methodVoidName, GameObject o)
        {
            yield return new WaitForSeconds(delay);
            methodVoidName(o);
        }
        public IEnumerator GenericMethodVoidCallDelay(float delay, Action<GameObject, bool> methodVoidName, GameObject o, bool flag)
        {
            yield return new WaitForSeconds(delay);
            methodVoidName(o, flag);
        }
        public IEnumerator GenericMethodVoidCallDelay(float delay, Action<Vector3, GameObject> methodVoidName, Vector3 arg1, GameObject o)
        {
            yield return new WaitForSeconds(delay);
            methodVoidName(arg1, o);
        }
        public IEnumerator GenericMethodVoidCallDelay(float delay, Action<bool> methodVoidName, bool arg1)
        {
            yield return new WaitForSeconds(delay);
            methodVoidName(arg1);
        }
        public IEnumerator GenericMethodVoidCallDelay(float delay, Action<GameObject, int> methodVoidName, GameObject o, int arg1)
        {
            yield return new WaitForSeconds(delay);
            methodVoidName(o, arg1);
        }
        /// <summary>
        /// The GenericMethodCallDelay overloads do the same for Func delegates and discard the
        /// returned value.
        /// </summary>
        public IEnumerator GenericMethodCallDelay(float delay, Func<string> methodName)
        {
            yield return new WaitForSeconds(delay);
            methodName();
        }
        public IEnumerator GenericMethodCallDelay(float delay, Func<string, int> methodName, string arg1)
        {
            yield return new WaitForSeconds(delay);
            methodName(arg1);
        }
    }
}
