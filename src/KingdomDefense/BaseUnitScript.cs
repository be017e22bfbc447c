using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace KingdomDefense
{
    /// <summary>
    /// Base unit behaviour: tracks enemies in attack range, chases the nearest one, attacks at a
    /// fixed interval, and dies when health reaches zero.
    /// </summary>
    public abstract class BaseUnitScript : MonoBehaviour
    {
        /// <summary>
        /// Larger values mean slower attacks; this is the interval between hits, not a rate.
        /// </summary>
        public float attackSpeed = 2.0f; // Time between two attacks, in seconds
        public int attackDamage = 10;   // How much attack power
                                    
        /// <summary>
        /// This field hides Component.tag, so code in this class reads this string, not the
        /// GameObject's tag.
        /// </summary>
        public string tag = "Player";
        public string enemyTag = "Creep";

        // ----- debug -----
        private DebugMode debug = DebugMode.ShowAttack;
        // ----- debug -----

        public int maxHealth = 100;
        /// <summary>
        /// Awake resets this to maxHealth, so it is an absolute value, not a percentage. It can go
        /// below zero.
        /// </summary>
        protected int currentHealth = 100;          // value from 0 to 100, indicate the percentage

        [HideInInspector]
        protected bool enemyUnitInRange; // Indicate whether any enemy unit is in this player unit’s radius
        /// <summary>
        /// Starts true and is cleared by the first enemy entering the enemy sensor. While it is
        /// true, FixedUpdate does not chase when no target is in range.
        /// </summary>
        [HideInInspector]
        protected bool allowHoldPosition = true; //果这个值是true, 当unit移动到目标时, 会停留在原地，否则会一直跟随着目标移动

        protected Animator anim;
        protected NavMeshAgent nav;
        protected NavMeshObstacle navObs;

        protected AudioSource audioSrc;

        protected List<GameObject> targetEnemyObjects = new List<GameObject>();
        protected GameObject closestEnemyObject;

        protected float attackDeltaTime;
        public AudioClip dieClip;

        [HideInInspector]
        protected GameObject healhBarObject;

        virtual protected void Awake()
        {
            currentHealth = maxHealth;

            // Requires a child named CharacterAnimation that has an Animator.
            anim = transform.FindChild("CharacterAnimation").GetComponent<Animator>();
            nav = GetComponent<NavMeshAgent>();
            AudioSource[] audios = GetComponents<AudioSource>();

            // Only the first AudioSource is used, for both the attack and death sounds.
            if (audios != null)
            {
                if (audios.Length > 0)
                    audioSrc = audios[0];
            }
            navObs = GetComponent<NavMeshObstacle>();

            // The search includes this object itself. The first transform tagged HealthBar is
            // used, and its starting scale is kept as the full-health size.
            Transform[] ts = gameObject.GetComponentsInChildren<Transform>();
            foreach (Transform t in ts)
            {
                if (t != null && t.gameObject != null && t.gameObject.tag == "HealthBar")
                {
                    healhBarObject = t.gameObject;
                    oringalHealthBar = healhBarObject.transform.localScale;
                    break;
                }
            }
        }

        /// <summary>
        /// Only the first enemy entry while holding position starts a move.
        /// </summary>
        public virtual void OnTriggerEnter_EnemySensor(Collider collid)
        {
            // check if the target is an enemy
            if (collid.gameObject.tag == enemyTag && allowHoldPosition)
            {
                if (this.name == "baseMale")
                {
                    float dis = Vector3.Distance(this.gameObject.transform.position, collid.gameObject.transform.position);
                    Debug.Log(dis);
                }
                MoveToCloseEnemyObject(collid.gameObject);
                if (allowHoldPosition) allowHoldPosition = false;
            }
        }


        public virtual void OnTriggerExit_EnemySensor(Collider collid)
        {
            // check if the target is an enemy
            if (collid.gameObject.tag == enemyTag)
            {
               
            }
        }

        // check if the target has entered attack radius defined by attackSensor Trigger
        public virtual void OnTriggerEnter_AttackSensor(Collider collid)
        {
            if (this.name == "baseMale")
            {
                float dis = Vector3.Distance(this.gameObject.transform.position, collid.gameObject.transform.position);
                Debug.Log(dis);
            }

            // check if the target is an enemy
            if (collid.gameObject.tag == enemyTag && collid.gameObject.activeSelf)
            {
                if (this.name == "baseMale")
                {
                    float dis = Vector3.Distance(this.gameObject.transform.position, collid.gameObject.transform.position);
                    Debug.Log(dis);
                }

                // Adds an enemy only once, so the list holds no duplicates.
                if (targetEnemyObjects.Contains(collid.gameObject) == false && collid.gameObject.activeSelf == true)
                {
                    targetEnemyObjects.Add(collid.gameObject);
                }
            }
        }

        // check if the target has left attack radius defined by attackSensor Trigger
        public virtual void OnTriggerExit_AttackSensor(Collider collision) 
        {
            // check if the target is an enemy
            if (collision.gameObject.tag == enemyTag )
            {
                float dis = Vector3.Distance(this.gameObject.transform.position, collision.gameObject.transform.position);

                if ( targetEnemyObjects.Contains(collision.gameObject) == true)
                {
                    // remove target enemy from target list when it's still in list
                    targetEnemyObjects.Remove(collision.gameObject);
                }
            }
        }


        /// <summary>
        /// Each physics step this either handles death, attacks a live target in range, or chases.
        /// </summary>
        virtual protected void FixedUpdate()
        {
            if (IsDead())
            {
                // Deactivation below stops further FixedUpdate calls, so the death branch runs
                // once.
                if (this.gameObject == null || this.gameObject.activeSelf == false)
                    return;

                // set to unit to die
                if (anim)
                    anim.SetBool("IsDead", true);

                // stop other sound clip
                if (audioSrc)
                    audioSrc.Stop();

                // play death sound at a specified position
                if (dieClip)
                {
                    if (audioSrc)
                    {
                        audioSrc.volume = 1f;
                        audioSrc.priority = 0; // this sound should be more important than others
                    }
                    // PlayClipAtPoint plays from a temporary object, so the sound outlives the
                    // deactivation that follows.
                    AudioSource.PlayClipAtPoint(dieClip, this.transform.position);
                }

                // set as deactive
                this.gameObject.SetActive(false);

                return;
            }
            // if we have a living target near by, start attack them
            if (targetEnemyObjects.Count > 0 && targetEnemyObjects.Where(x => x != null && x.activeSelf).FirstOrDefault() != null)
            {
                closestEnemyObject = GetClosestEnemyGameObject(targetEnemyObjects);

                // While attacking, the agent is off and the obstacle is on, so other agents path
                // around this unit.
                nav.enabled = false;
                if (navObs) navObs.enabled = true;

                Attack(); // attack target

            }
            else
            {
                // otherwise, move to target position
                // 如果这个值是true, 当unit移动到目标时, 会停留在原地，否则会一直跟随着目标移动
                if (allowHoldPosition == false)
                    MoveToCloseEnemyObject();
            }
        }

        // Move to the closest enemy object
        protected void MoveToCloseEnemyObject()
        {
            // set attack to false, as well as stop attack animation
            anim.SetBool("IsAttack", false);

            // also stop moving if current unit is already dead
            if (IsDead() == false && this.gameObject.activeSelf)
            {
                // The obstacle is turned off before the agent is re-enabled, because an agent and
                // an obstacle active on one object conflict.
                if (navObs) navObs.enabled = false;
                nav.enabled = true;


                // This searches every active object with enemyTag in the scene, not just targets
                // in attack range.
                GameObject go = GetClosestEnemyGameObject(enemyTag);

                if (go != null && go.activeSelf)
                {
                    // Resume undoes the nav.Stop called in Attack for creeps.
                    nav.Resume();
                    nav.SetDestination(go.transform.position);
                }
                else
                {
                    enemyUnitInRange = false;
                    anim.SetBool("IsAttack", false);
                }
                previousPosition = this.gameObject.transform.position;

            }
            else
            {
                enemyUnitInRange = false;
                anim.SetBool("IsAttack", false);
            }
        }

        // Move to the closest enemy, assigned from gameobject
        protected void MoveToCloseEnemyObject(GameObject go)
        {
            // Precondition: nav is enabled and on a NavMesh, since this does not enable it.
            if (go != null && go.activeSelf)
                nav.SetDestination(go.transform.position);
        }

        // Get the closest game object from GameObject List
        protected GameObject GetClosestEnemyGameObject(IList<GameObject> gobjList)
        {
            GameObject result = null;
            float distance = Mathf.Infinity;
            Vector3 position = transform.position;
            foreach (GameObject go in gobjList)
            {
                if (go != null && go.activeSelf)
                {
                    Vector3 diff = go.transform.position - position;
                    // Squared distances keep the same order and skip the square root.
                    float curDistance = diff.sqrMagnitude;
                    if (curDistance < distance)
                    {
                        result = go;
                        distance = curDistance;
                    }
                }
                
            }
            return result;
        }

        protected GameObject GetClosestEnemyGameObject(string tag)
        {
            // FindGameObjectsWithTag returns only active objects and throws if the tag is
            // undefined.
            GameObject[] gobjList = GameObject.FindGameObjectsWithTag(tag).Where<GameObject>(x => x != null && x.activeSelf == true).ToArray();

            GameObject result = null;
            float distance = Mathf.Infinity;
            Vector3 position = transform.position;
            foreach (GameObject go in gobjList)
            {
                if(go != null && go.activeSelf)
                {
                    Vector3 diff = go.transform.position - position;
                    float curDistance = diff.sqrMagnitude;
                    if (curDistance < distance)
                    {
                        result = go;
                        distance = curDistance;
                    }
                }
                    
            }
            return result;
        }

        public void HealthDamage(int damage)
        {
            // No clamp is applied. For example, 10 health minus 25 damage gives -15.
            currentHealth -= damage;
        }

        public bool IsDead()
        {
            return currentHealth <= 0;
        }

        virtual protected void Attack()
        {
			// Inside FixedUpdate, deltaTime is the fixed step. With attackSpeed 2 and a step of
			// 0.02, a hit lands every 100 steps. Leftover time is kept when attacking stops.
			attackDeltaTime += Time.deltaTime; 

			// We can only attack once every attackSpeed seconds
			if (attackDeltaTime >= attackSpeed && closestEnemyObject!= null && closestEnemyObject.activeSelf && targetEnemyObjects.Contains(closestEnemyObject))
            {
				attackDeltaTime = 0.0f;

                // This compares the string field, not the GameObject's tag.
                if(tag == "Creep")
                {
                    nav.Stop(); // To avoid creep push others when attack
                }

                // play attack sound
                if (audioSrc)
                    audioSrc.Play();


                // ----- debug -----
                if (debug == DebugMode.ShowAttack)
				{
                    debugGameStatus();
				}
				// ----- debug -----

                // play attack animation
                anim.SetBool("IsAttack", true);
				if (closestEnemyObject != null)
				{
                    // rotate at attack time, mak sure the attack sensor will not cause these unit rotate back
                    Vector3 target = closestEnemyObject.transform.position;
                    // Aims at height zero, so a unit on ground level turns only about its vertical
                    // axis.
                    target.y = 0;
                    transform.LookAt(target);

                    // damage the enemy unit directly from here
					BaseUnitScript closestEnemyUnitObject = closestEnemyObject.GetComponent<BaseUnitScript>();                           
                    if (closestEnemyUnitObject != null)
					{
					    closestEnemyUnitObject.HealthDamage(attackDamage);

                        // update the health bar
                        closestEnemyUnitObject.UpdateHealthBar();
					}
				}
            }
            else if (closestEnemyObject == null || closestEnemyObject.activeSelf == false)
            {
                MoveToCloseEnemyObject();
            }
		}

        // Update the health bar by its health data
        public void UpdateHealthBar()
        {
            if (healhBarObject != null)
            {
                // Change the scale width of the healt bar
                healhBarObject.transform.localScale = new Vector3(oringalHealthBar.x * ((float)Mathf.Max(currentHealth, 0) / (float)maxHealth),
                                                                  oringalHealthBar.y,
                                                                  oringalHealthBar.z);

                // ----- debug -----
                print(healhBarObject.transform.localScale);
				if (debug == DebugMode.Disable)
				{
				    debugGameStatus();
				}
                // ----- debug -----
            }
        }

        // show debug info thru the color of health bar
        private bool switchInd = false;
        /// <summary>
        /// Alternates the health bar colour on each call, so attacks show as flashes.
        /// </summary>
        private void debugGameStatus()
        {
            if (healhBarObject != null && debug == DebugMode.ShowAttack)
            {
                if (switchInd == true)
                {
                    healhBarObject.GetComponent<Renderer>().material.color = Color.magenta;
                    switchInd = !switchInd;
                }
                else
                {
                    healhBarObject.GetComponent<Renderer>().material.color = Color.yellow;
                    switchInd = !switchInd;
                }
            }
            else if (healhBarObject != null && debug == DebugMode.Disable)
            {
                if (switchInd == true)
                {
                    healhBarObject.GetComponent<Renderer>().material.color = Color.red;
                    switchInd = !switchInd;
                }
                else
                {
                    healhBarObject.GetComponent<Renderer>().material.color = Color.yellow;
                    switchInd = !switchInd;
                }
            }
        }

        private Vector3 previousPosition;
        /// <summary>
        /// Holds the full-health scale captured in Awake. It stays zero if no HealthBar child
        /// exists.
        /// </summary>
        protected Vector3 oringalHealthBar;
    }
}
