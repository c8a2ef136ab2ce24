/*
 * Runs the player's movement states. Player writes hitGround and hitCeiling each Update, and other
 * code sets hitWall, the input flags and jumpApex. LateUpdate checks the current state's
 * transitions in priority order, and ChangeState ends and disables the old State component, then
 * enables and starts the new one. The matching sprite animation is then pushed to the plane's
 * AnimatedTextureExtendedUV. The states array must hold Run, Jump, Fall, Slide, Dash, Climb and
 * Crouch at indexes 0–6, because ChangeState addresses them by those positions.
 */
using UnityEngine;

public class PlayerStateMachine : MonoBehaviour {

	// Flags
	public 		bool 			slideInputStart;
	public 		bool 			jumpInputStart;
	public 		bool 			slideInput;
	public 		bool 			jumpInput;
	public 		bool 			hitWall;
	public 		bool 			hitGround;
	public		bool			hitCeiling;
	public 		bool 			jumpApex;
	private 	bool 			noInput;
	private 	bool 			timeOut;
	public		GameObject		plane;

	// For sliding
	private 	float 			finishTime; // slideStartTime + duration
	
	// Dash
	private 	bool 			dashUsed;

	// States
	public 		State[] 		states;
	private 	States 			prevState;
	public 		States 			currState;

	Player playerS;

	private void Start()
	{
		// Assumes states[0] is the Run component and is the only one enabled at start.
		currState = states[0].type; // first state: run
		states[0].enabled = true;
		
		playerS = GetComponent<Player>();
	} // ********************************************************************************
	
	private void ResetDash()
	{
		dashUsed = false;
	} // ********************************************************************************
	
	private void LateUpdate()
	{
		timeOut = TimeOut();
		noInput = NoInput();

		// Within each case the first true condition wins; for example in Run, hitWall beats losing
		// the ground, and losing the ground beats a ceiling hit or a jump.
		switch(currState)
		{
			case States.Run:
				ResetDash();
				
				// Check transitions
				if(hitWall)
					ChangeState(States.Climb);
				else if(!hitGround)
					ChangeState(States.Fall);
				else if(hitCeiling)
					ChangeState(States.Crouch);
				else if(jumpInputStart)
					ChangeState(States.Jump);
				else if(slideInputStart)
					ChangeState(States.Slide);
				
				break;
			
			case States.Jump:
				// Check transitions
				if(hitWall)
					ChangeState(States.Climb);
				else if(slideInputStart && !dashUsed)
					ChangeState(States.Dash);
				else if(jumpApex)
					ChangeState(States.Fall);		
				
				break;
			
			case States.Fall:				
				// Check transitions
				if(hitWall)
					ChangeState(States.Climb);
				else if(hitGround && slideInputStart)
					ChangeState(States.Slide);
				else if(hitGround)
					ChangeState(States.Run);
				else if(slideInputStart && !dashUsed)
					ChangeState(States.Dash);
				
				break;
			
			case States.Slide:
				// Check transitions
				if(hitWall)
					ChangeState(States.Climb);
				else if(!hitGround)
					ChangeState(States.Fall);
				else if(noInput || timeOut)
					ChangeState(States.Run); // Next Fox
				else if(jumpInputStart)
					ChangeState(States.Jump);
				
				break;
			
			case States.Dash:
				// Written every frame spent dashing, so the flag stays true when Dash passes into
				// Fall.
				dashUsed = true;
				
				// Check transitions
				if(hitWall)
					ChangeState(States.Climb);
				else if(noInput || timeOut)
					ChangeState(States.Fall); // Previous Fox

				break;
			
			case States.Climb:
				ResetDash();
				
				// Check transitions
				if(!hitWall)
					ChangeState(States.Run);

				break;
			
			case States.Crouch:
				// Check transitions
				if(!hitCeiling)
					ChangeState(States.Run);
				else if(!hitGround)
					ChangeState(States.Fall);
				
				break;
		}
		
		UpdateAnimation();
	} // ********************************************************************************

	/// // // // // // // // // // // /// // // // / // // // // // // // // // /// // // //

	private bool NoInput()
	{
		return !(slideInput || jumpInput);
	} // ********************************************************************************
	
	private bool TimeOut()
	{
		return Time.time > finishTime;
	} // ********************************************************************************

	public void NewTimeOut(float duration)
	{
		finishTime = Time.time + duration;
	} // ********************************************************************************
	
	public void ChangeState(States newState)
	{
		// The old state is saved first so its component can be ended and the new state's Starting
		// can learn where it came from.
		prevState = currState;
		currState = newState;
		
		switch (prevState) 
		{
			case States.Run:
				// Run and Dash each own a looping sound (audios 7 and 6) that is stopped on
				// leaving and played on entering.
				playerS.audios[7].Stop();
				states[0].Ending();
				states[0].enabled = false;
				break;
			case States.Jump:
				states[1].Ending();
				states[1].enabled = false;
				break;
			case States.Fall:
				states[2].Ending();
				states[2].enabled = false;
				break;
			case States.Slide:
				states[3].Ending();
				states[3].enabled = false;
				break;
			case States.Dash:
				playerS.audios[6].Stop();
				states[4].Ending();
				states[4].enabled = false;
				break;
			case States.Climb:
				states[5].Ending();
				states[5].enabled = false;
				break;
			case States.Crouch:
				states[6].Ending();
				states[6].enabled = false;
				break;
		}
		
		switch (newState) 
		{
			case States.Run:
				playerS.audios[7].Play();
				states[0].enabled = true;
				states[0].Starting(prevState);
				break;
			case States.Jump:
				states[1].enabled = true;
				states[1].Starting(prevState);
				break;
			case States.Fall:
				// Fall is enabled without a Starting call, unlike every other state.
				states[2].enabled = true;
				break;
			case States.Slide:
				states[3].enabled = true;
				states[3].Starting(prevState);
				NewTimeOut(1.0f);
				break;
			case States.Dash:
				playerS.audios[6].Play();
				states[4].enabled = true;
				states[4].Starting(prevState);
				NewTimeOut(1.0f);
				break;
			case States.Climb:
				states[5].enabled = true;
				states[5].Starting(prevState);
				break;
			case States.Crouch:
				states[6].enabled = true;
				states[6].Starting(prevState);
				break;
		}

		// Clears hitGround and the one-shot flags after every change, so stale input or ground
		// contact cannot trigger a second transition; Player's next Update writes hitGround again.
		ResetValues();
	} // ********************************************************************************

	private void ResetValues()
	{
		hitGround = false;		
		jumpApex = false;
		slideInputStart = false;
		jumpInputStart = false; 
	} // ********************************************************************************
	
	private void UpdateAnimation()
	{
		// Maps each state to an animation index; index 2 has parameters in ActivateAnimation but
		// no state here selects it.
		switch (currState) 
		{
			case States.Run:
				ActivateAnimation(0);
				break;
			case States.Jump:
				ActivateAnimation(1);
				break;
			case States.Fall:
				ActivateAnimation(3);
				break;
			case States.Slide:
				ActivateAnimation(4);
				break;
			case States.Dash:
				ActivateAnimation(5);
				break;
			case States.Climb:
				ActivateAnimation(6);
				break;
			case States.Crouch:
				ActivateAnimation(7);
				break;
		}
	} // ********************************************************************************

	public void ActivateAnimation(int num)
	{
	    int startingAnimationPos = 0;
		int loopCounter = 0;
	    int totalFrames = 0;
		int fps = 1;

		// Climb and crouch move the sprite plane to their own local offsets; every other animation
		// uses (0, −0.13, 0).
		if(num == 6) // climb
		{
			// climb
			plane.transform.localPosition = new Vector3(0.52f,-0.13f,0.0f);
		}
		else if(num == 7) // crouch
		{
			// crouch
			plane.transform.localPosition = new Vector3(0,0.26f,0);
		}
		else
		{
			plane.transform.localPosition = new Vector3(0,-0.13f,0);
		}

		switch (num)
		{
			case 0: // run
				startingAnimationPos = 0;
				totalFrames = 8;
				fps = 24;
				break;
			case 1: // jump
				startingAnimationPos = 4;
				loopCounter = 7;
				totalFrames = 16;
				fps = 24;
				break;
			case 2: // jump desc
				startingAnimationPos = 5;
				loopCounter = 2;
				totalFrames = 8;
				fps = 12;
				break;
			case 3: // fall
				startingAnimationPos = 6;
				loopCounter = 0;
				totalFrames = 12;
				fps = 12;
				break;
			case 4: // slide
				startingAnimationPos = 1;
				loopCounter = 0;
				totalFrames = 16;
				fps = 16;
				break;
			case 5: // dash
				startingAnimationPos = 3;
				loopCounter = 7;
				totalFrames = 8;
				fps = 8;
				break;
			case 6: // climb
				startingAnimationPos = 3;
				loopCounter = 0;
				totalFrames = 7;
				fps = 12;
				break;
			case 7: // crouch
				startingAnimationPos = 7;
				loopCounter = 4;
				totalFrames = 4;
				fps = 12;
				break;
		}
		
		// Passes the per-animation sprite values chosen above; an index outside 0–7 sends the
		// defaults 0, 0, 0, 1.
		plane.GetComponent<AnimatedTextureExtendedUV>().UpdateValues(startingAnimationPos,loopCounter,totalFrames,fps,num);
	} // ********************************************************************************

} // END
