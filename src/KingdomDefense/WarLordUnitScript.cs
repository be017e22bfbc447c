/*
 * Death handling for this creep: exits early if already dead, plays the death animation, notifies
 * abilities, plays the die clip, stops navigation and makes the rigidbody kinematic.
 */
using UnityEngine;

namespace KingdomDefense {
    class WarLordUnitScript : CreepUnitScript {		
		
		protected override void OnDeadEvent() {
			if (_animator)
			{
				// The IsDead bool makes repeat calls return here once an animator exists.
				if (_animator.GetBool("IsDead"))
					return;
				
				_animator.SetBool ("IsDead", true);
				_animator.SetTrigger ("Dead");
			}

			foreach(var spells in _spellManager._spells){
				if(spells is BaseAbility){
					var s = spells as BaseAbility;
					s.UnitDead();
				}
			}

			_audioSrc.Stop();
			
			if(_dieClip){
				_audioSrc.volume = 0.35f;
				_audioSrc.priority = 0;
				_audioSrc.Stop();
				_audioSrc.clip = _dieClip;
				_audioSrc.Play();
			}
			
			SetEnableNav(false, false);
			
			gameObject.GetComponent<Rigidbody>().isKinematic = true;
		}
    }
}
