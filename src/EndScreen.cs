using UnityEngine;
using System.Collections;

/// <summary>
/// End-of-game screen: shows the congratulation text, then the credits and a back button, and saves
/// progress.
/// </summary>
public class EndScreen : MonoBehaviour {

	private GameController GC;

	private bool backButton;
	private bool congratulationsMessage;

	public GUISkin skin;
	
	private void Start () {

		GC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		// Puts GC into menu mode as soon as the scene starts.
		GC.RestartValues(PlayType.Menu);

		StartCoroutine(ShowCredits());

	}



	private void OnGUI () {

		GUI.skin = skin;

		if (backButton) {
			// Drawn only after ShowCredits has finished its waits.
			if (GUI.Button(new Rect(ScW(85), ScH(85), ScW(10), ScH(13.3f)), string.Empty, "InfoButtonBack")) {
				GC.ClickSound();
				GetComponent<Credits>().Hide();
				GC.ClosingSceneAndStart(0, true);
			}
		}


		if (congratulationsMessage) {
			// Each line is drawn twice: shadow color first, then front color shifted 2% up and
			// left, so the front copy lies on top.
			skin.customStyles[6].normal.textColor = GC.typoBack;
			GUI.Label(new Rect(CenterW(50), ScH(5), ScW(50), ScH(20)), "Congratulations!", "FinishMessage");
			skin.customStyles[6].normal.textColor = GC.typoFront;
			GUI.Label(new Rect(CenterW(48), ScH(3), ScW(50), ScH(20)), "Congratulations!", "FinishMessage");

			skin.customStyles[6].normal.textColor = GC.typoBack;
			GUI.Label(new Rect(CenterW(70), ScH(25), ScW(50), ScH(20)), "Game Completed!", "FinishMessage");
			skin.customStyles[6].normal.textColor = GC.typoFront;
			GUI.Label(new Rect(CenterW(68), ScH(23), ScW(50), ScH(20)), "Game Completed!", "FinishMessage");
		}
		
	}

	private IEnumerator ShowCredits() {
		// Timeline: the message shows from 1 s to 3 s. Then the credits and back button appear,
		// and progress is saved.
		yield return new WaitForSeconds(1);
		congratulationsMessage = true;
		yield return new WaitForSeconds(2);
		congratulationsMessage = false;
		backButton = true;
		GetComponent<Credits>().Show();

		GC.SaveGameProgress();

	}
	
	//SCREEN RELATIVE: Return a porcentaje of the width of the screen
	public float ScW(float percentaje) {
		return Screen.width * percentaje/100;
	}
	//SCREEN RELATIVE: Return a porcentaje of the height of the screen
	public float ScH(float percentaje) {
		return Screen.height * percentaje/100;
	}
	//SCREEN RELATIVE: Returns the position to be centered horizontally for a rect size
	public float CenterW(float size) {
		return Screen.width*0.5f - ScW(size*0.5f);
	}
	//SCREEN RELATIVE: Returns the position to be centered vertically for a rect size
	public float CenterH(float size) {
		return Screen.height*0.5f - ScH(size*0.5f);
	}

}
