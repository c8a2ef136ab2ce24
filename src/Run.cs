using UnityEngine;

public class Run : State {

	private void Update()
	{
		playerS.gravity = playerS.basicGravity;
		playerS.verticalMovement = 0;
	} // ********************************************************************************

	public override void Starting(States lastState)
	{
		
	} // ********************************************************************************

	public override void Ending()
	{
		
	} // ********************************************************************************
} // End
