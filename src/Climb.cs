using UnityEngine;

public class Climb : State {

	private void Update()
	{
		// up the obstacle at running speed
		playerS.verticalMovement = playerS.runningSpeed * Time.deltaTime;
	} // ********************************************************************************

	public override void Starting(States lastState)
	{
		playerS.currentRunningSpeed = 0; // don't run on into the obstacle
	} // ********************************************************************************

	public override void Ending()
	{
		playerS.verticalMovement = 0;
		// Starting zeroed currentRunningSpeed and this state never restores it, so UpdateSpeed
		// runs once the climb ends.
		playerS.UpdateSpeed();
	} // ********************************************************************************
} // End
