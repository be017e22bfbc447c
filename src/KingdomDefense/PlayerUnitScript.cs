using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using KingdomDefense;

namespace KingdomDefense
{
	public class PlayerUnitScript : GameBaseUnitScript
	{
		/// <summary>
		/// Number of seconds an ally waits at its post before moving.
		/// </summary>
		protected const float TIMEDELAYFORDEFAULTMOVE=7;
		/// <summary>
		/// This flag is static and shared by every ally. Once any ally clears the wait, the others
		/// stop waiting too.
		/// </summary>
		public static bool NoNeedToWaitInDefaultPosition = false;
		protected SphereCollider _enemySensor;

		public int _tierLevel =3;


		protected override void Start ()
		{
			base.Start ();
			MOVE_TIME_NAVAGENT_1stOption = 4f;
			this._noAttackWithEnemySensorTimeNavAgenCountDown_1stOption=MOVE_TIME_NAVAGENT_1stOption;
			this.DefaultMoveAroundWhenBlock1stAttack = -1.5f;
			this.DefaultMoveAroundWhenBlockSubSequenAttack = -1.20f;//the default move if the block has more than one ,can be measued by nav


			// The enemy sensor radius is set to 24 when the child exists.
			Transform enemySensortf = this.gameObject.transform.FindChild("EnemySensor");
			if(enemySensortf)
			{
				_enemySensor = enemySensortf.gameObject.GetComponent<SphereCollider>();
				if(_enemySensor)
					_enemySensor.radius = 24f;
			}
			Initialise ();
		}

		public override void Initialise ()
		{


			this._userControlThisUnit = false;
			base.Initialise();
			NoNeedToWaitInDefaultPosition = false;
			// On levels above 17, the first block moves the ally back by 2.0 instead of 1.5.
			if (this._gameManager._player._CurrentLevel > 17) {
				this.DefaultMoveAroundWhenBlock1stAttack = -2.00f;
				this.DefaultMoveAroundWhenBlockSubSequenAttack = -1.20f;//the default move if the block has more than one ,can be measued by nav

				this.MOVE_TIME_NAVAGENT_1stOption = 4f;
			}
		}

		protected override void Update()
		{
			// While the player is controlling the unit, it walks to the tapped spot at no more
			// than 2.5 speed. The base Update logic is skipped.
			if (this._userControlThisUnit && KingdomDefense.GameBaseUnitScript.IsAlive(this.gameObject)) 
			{
				if (_animator){
					_animator.SetBool("IsAttack", false);
					_animator.SetBool("IsIdle", false);
				}
				else
				{
					this._animationLegacy.Play(GetClipNameByIndex(1));
				}
				this._overrideNavAgentNavigation = false;
				this.SetEnableNav(true,false);
				if (this._moveSpeed > 2.50f)
					this._nav.speed = 2.5f;
				else
					this._nav.speed = this._moveSpeed;
				this.gameObject.transform.LookAt(this._userClickPosition);
				if (!this._nav.SetDestination (this._userClickPosition)) {
				}
				
				// The squared distance is never negative, so Abs has no effect. A value under 0.2
				// means the unit is within about 0.45 units of the spot.
				if (Mathf.Abs((this.transform.position - this._userClickPosition).sqrMagnitude) < 0.2f)
				{
					InterruptUserControlThisUnit();
				}
				
				return;
			} 
			else {					
				base.Update ();
			}		
		}


		public void InterruptUserControlThisUnit()
		{
			// Halving the attack interval after a move makes the next hit come sooner.
			this._attackDeltaTime/= 2;//when user use button to force allay move to place so the attack interval was not full, then it will damage enemy twice attack at this interrupt, solution: make attack interval less
			this._userControlThisUnit = false;
			this._overrideNavAgentNavigation = this._originalOverrideNavAgentNavigation;
			this.SetEnableNav(false,true);
		}

		protected override void OnUpdateEvent()//after press start game button, unit will wait for a period time or will move around the spot per sec
		{
			base.OnUpdateEvent ();
		
			if (_isReadyToMoveAndFightByUserControl && NoNeedToWaitInDefaultPosition) {
				 	_defaultStatePosition = false;

				_isReadyToMoveAndFightByUserControl = false;
				
				
			}
		}
		/// <summary>
		/// When an enemy enters the sensor while the ally is at its post, the ally sets its
		/// circling direction from the enemy's x side. It then waits 5 seconds if the enemy is
		/// ranged or the wait was already cleared, and 7 seconds otherwise. Any stun time left on
		/// the enemy is added to the wait.
		/// </summary>
		public override void OnTriggerEnter_EnemySensor(Collider collid) {//when the ally entering the spot, they would only wait for a period of time, then move in circle
			if(collid.gameObject.tag == _enemyTag  && _defaultStatePosition) {		
				_attackDeltaTime = 2;

				Vector3 magnitude = collid.gameObject.transform.position - this.transform.position;

				if (magnitude.x >= 0) {
					_moveInCircleDirection=Vector3.down;
				}
				else {
					_moveInCircleDirection=Vector3.up;
				}

				if(_defaultStatePosition ) {//if the block is not defualt, ally will not move in the spot

					// The enemy must have a GameBaseUnitScript component, or the next line throws.
					var gameBaseUnitScript_enemy=collid.gameObject.GetComponent<GameBaseUnitScript>();
					float delay_enemy=0;
					if(gameBaseUnitScript_enemy._disabledCountDown>0)
					delay_enemy =gameBaseUnitScript_enemy._disabledCountDown;

					if(PlayerUnitScript.NoNeedToWaitInDefaultPosition || gameBaseUnitScript_enemy._isRange)
						StartCoroutine(UnSetDefaultPostionWithDelay(5f+delay_enemy,collid.gameObject));
					else
						StartCoroutine(UnSetDefaultPostionWithDelay(7f+delay_enemy,collid.gameObject));
				}

			}


		}
		
		/// <summary>
		/// If the unit is already fighting, the post is released at once. Otherwise the post is
		/// released after the delay, and the shared wait flag is also cleared if the unit is
		/// engaged or not attacking.
		/// </summary>
		public IEnumerator UnSetDefaultPostionWithDelay(float delay,GameObject go) {
			if(_attackingEnemyList.Count>0)
			{
			PlayerUnitScript.NoNeedToWaitInDefaultPosition=true;
			_defaultStatePosition = false;
			}
			_isReadyToMoveAndFightByUserControl = true;
			yield return new WaitForSeconds(delay);
			if(_animator)
			{
				if(!_animator.GetBool("IsAttack" ) || this._closestAttackingEnemy!=null ||_attackingEnemyList.Count>0 )
				{
					PlayerUnitScript.NoNeedToWaitInDefaultPosition=true;
				}
			}
			_defaultStatePosition = false;
			
		}

		
	}
}
