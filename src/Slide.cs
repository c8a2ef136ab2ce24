/*
 * Slide state: on entry, and only if controllable, it plays the slide sound and shrinks the
 * collider; Ending always stops the sound and restores normal size. PlayerStateMachine times the
 * slide.
 */
using UnityEngine;

public class Slide : State {
	public float timeOut;

	private void Update()
	{
	}
	public override void Starting(States lastState)
	{
		if(playerS.controllable)
		{
			playerS.audios[9].Play();

			playerS.ColliderRedimension();
		}
	} // ********************************************************************************
	
	public override void Ending()
	{
		playerS.audios[9].Stop();
		playerS.ColliderNormalDimension();
	} // ********************************************************************************
}
