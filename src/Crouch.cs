/*
 * A player state that shrinks the fox's collider on entry and restores its normal size on exit,
 * both through Player.
 */
using UnityEngine;

public class Crouch : State {

	public override void Starting(States lastState)
	{
		playerS.ColliderRedimension(); // small under the ceiling
	} // ********************************************************************************

	public override void Ending()
	{
		playerS.ColliderNormalDimension();
	} // ********************************************************************************
} // End
