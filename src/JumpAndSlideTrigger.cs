/*
 * Sets input flags on the pSM of the Player-tagged object, but only while GC's play type is
 * TutorialVideo. Exe raises the jump or slide start flag. For slide triggers, slideInput is set
 * true while any collider stays inside and again on exit, when the camera's StopRed is also
 * called. Colliders are not filtered by tag.
 */
using UnityEngine;

public class JumpAndSlideTrigger : MonoBehaviour {

	private GameController GC;
	private PlayerStateMachine pSM;
	private CameraScript cameraS;

	private Tutorial tutorial;

	public bool isJumpTrigger;

	private void Start(){
		GC = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		pSM = GameObject.FindWithTag("Player").GetComponent<PlayerStateMachine>();
		cameraS = GameObject.FindWithTag("MainCamera").GetComponent<CameraScript>();
		tutorial = GameObject.Find ("Tutorial").GetComponent<Tutorial>();
	}

	private void Exe() {
		if (GC.playType==PlayType.TutorialVideo) {
			if (isJumpTrigger) {
				pSM.jumpInputStart = true;
			} else {
				pSM.slideInputStart = true;
			}
		}
	}


	private void OnTriggerStay(Collider other){
		if(GC.playType==PlayType.TutorialVideo){
			if (!isJumpTrigger) {
				pSM.slideInput = true;
			}
		}
	}

	private void OnTriggerExit(Collider other){
		if (GC.playType==PlayType.TutorialVideo){
			if (!isJumpTrigger) {
				cameraS.StopRed();
				pSM.slideInput = true;
			}
		}
	}

}
