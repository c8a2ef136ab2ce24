/*
 * Pauses a TutorialVideo run at a trigger and shows an on-screen message until the matching input
 * arrives. On entry, if messageSequenceNumber equals the controller's tutorialProgression and it
 * hasn't fired before, it pauses the game, sets timeScale to 0, shows the label and starts the
 * blue or red camera effect; any other entry in that mode calls EndEvent at once. While waiting,
 * Update checks touches and keys, and EndEvent restores time, advances progression only if it was
 * waiting, and sends Exe.
 */
using UnityEngine;

public class TutorialMessage : MonoBehaviour {

	public int messageSequenceNumber;

	public string message;

	public int posX;
	public int posY;

	public GUISkin skin;

    private GameController GC;
	private CameraScript cameraS;

	private bool showMessage;
	private bool isBlue;

	private bool iphoneJumpStart;
	private bool iphoneSlideStart;

	private bool waiting;

	private bool exedFlag;

	// Use this for initialization
	void Start () {
        GC = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		cameraS = GameObject.FindWithTag("MainCamera").GetComponent<CameraScript>();
		// isBlue comes from JumpAndSlideTrigger on the same object, so that component must be
		// present or Start throws.
		isBlue = GetComponent<JumpAndSlideTrigger> ().isJumpTrigger;
	}
	
	// Update is called once per frame
	void Update () {

		if (waiting)
		{
			foreach (Touch touch in Input.touches) 
			{
				if (touch.phase == TouchPhase.Began) 
				{
					// Blue needs a touch in the right third of the screen, red one in the left
					// third; middle-third touches are ignored.
					if (touch.position.x > 2 * Screen.width / 3 && isBlue)
                    {
                        EndEvent();   
					}
					else if (touch.position.x < Screen.width / 3 && !isBlue)
					{
						EndEvent();
					}
				}
			}

			if (Input.GetKeyDown("space") && isBlue) 
			{
				EndEvent();
			}
			if (Input.GetKeyDown(KeyCode.LeftControl) && !isBlue)
			{
				EndEvent();
			}
		}

	}

	void OnTriggerEnter (Collider other)
	{
		if (!GC.closing && GC.playType == PlayType.TutorialVideo) {
			if (messageSequenceNumber == GC.tutorialProgression && !exedFlag) {
				exedFlag = true;
				GC.PauseGame ();
				Time.timeScale = 0;
				showMessage = true;
				waiting = true;
				if (isBlue) {
					cameraS.StartBlue ();
				} else {
					cameraS.StartRed ();
				}
			} else {
				EndEvent ();
			}
		}
	}

	void EndEvent ()
	{
		Time.timeScale = 1;
		if (waiting) GC.tutorialProgression++;
		waiting = false;
		if (isBlue) {
			cameraS.StopBlue ();
		} else {
			cameraS.StopRed ();
		}
		showMessage = false;
		GC.UnPauseGame ();
		SendMessage ("Exe", SendMessageOptions.DontRequireReceiver);
	}


	void OnGUI ()
	{
		GUI.skin = skin;
		if (showMessage) {
			GUI.Label (new Rect (ScW (posX), ScH (posY), ScW (40), ScH (40)), message, "InGameMessage");
		}

	}


	/// <summary>
	/// ScW(50) on an 800-pixel-wide screen gives 400.
	/// </summary>
	public float ScW (float percentaje)
	{
		return Screen.width * percentaje / 100;
	}

	public float ScH (float percentaje)
	{
		return Screen.height * percentaje / 100;
	}

	public float CenterW (float size)
	{
		return Screen.width * 0.5f - ScW (size * 0.5f);
	}

	public float CenterH (float size)
	{
		return Screen.height * 0.5f - ScH (size * 0.5f);
	}
}
