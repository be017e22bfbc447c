#if UNITY_5_5_OR_NEWER
using UnityEngine.SceneManagement;
#endif


namespace KingdomDefense
{
	class BattleCryAttackAbility : AttackAbility 
	{
		
		public override void EndAttackIntervalStage ()
		{

		}
		public override void ReadyInAttackIntervalStage ()
		{

			if (this._gameUnitscript._attackDamageCountDown < -5f) {

				this._gameUnitscript._attackDamageCountDown = 37.5f;
				this._gameUnitscript._armourCountDown = 37.5f;
				this._gameUnitscript.gameObject.BroadcastMessage ("PlayParticle");
			} 
			if (this._gameUnitscript._attackDamageCountDown < 0.0f) {
				this._gameUnitscript.gameObject.BroadcastMessage ("StopParticle");
			}
		}
		
		public override void Attack ()
		{
			base.Attack();
			if(_gameUnitscript._attackDamageCountDown>0)
			{
				if(_gameUnitscript._attackDamagExtra <0.25f)
					_gameUnitscript._attackDamagExtra =0.25f;

				if(_gameUnitscript._armourExtra <5.0f)
					_gameUnitscript._armourExtra =5.0f;
			}
		}
		public override void CompleteLevel ()
		{
			base.CompleteLevel ();
			this._gameUnitscript.gameObject.BroadcastMessage ("StopParticle");
		}
	}
}
