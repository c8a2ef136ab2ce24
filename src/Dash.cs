using UnityEngine;

public class Dash : State {

	public override void Starting(States lastState)
	{
		// slide in the air: no vertical change, small collider
		playerS.verticalMovement = 0;
		playerS.ColliderRedimension();
	} // ********************************************************************************

	public override void Ending()
	{
		playerS.ColliderNormalDimension();
	} // ********************************************************************************
} // End
