using UnityEngine;

/// <summary>
/// Player range unit script.
/// </summary>
public class PlayerRangeUnitScript : KingdomDefense.PlayerUnitScript
{
	
	/// <summary>
	/// Only forwards to the base class Awake.
	/// </summary>
	protected override void Awake ()
	{

        base.Awake();
	}
		
}
