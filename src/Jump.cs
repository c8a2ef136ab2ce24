/*
 * Drives the fox's rise: entering the state sets its vertical movement to the jump force, each
 * fixed step takes raising gravity times 0.03 from it, and leaving zeroes it.
 */
using UnityEngine;

public class Jump : State {

	private void FixedUpdate()
	{
		// rising change, as Player.CheckGravity computes it (PlayerStateMachine sees the apex)
		playerS.verticalMovement -= playerS.raisingGravity * 0.03f;
	} // ********************************************************************************

	public override void Starting(States lastState)
	{
		playerS.verticalMovement = playerS.jumpForce;
	} // ********************************************************************************

	public override void Ending()
	{
		playerS.verticalMovement = 0;
	} // ********************************************************************************
} // End
