/*
 * Run state: each frame it resets the player's gravity to basicGravity and zeroes vertical
 * movement; entering from Fall plays the landing dust.
 */
using UnityEngine;

public class Run : State {

	private void Update()
	{
		playerS.gravity = playerS.basicGravity;
		playerS.verticalMovement = 0;
	} // ********************************************************************************

	public override void Starting(States lastState)
	{
		if(lastState == States.Fall)
			playerS.PlayDustAnimation(); // landed
	} // ********************************************************************************

	public override void Ending()
	{
		
	} // ********************************************************************************
} // End
