/*
 * Draws its text in one label over most of the screen, with the given skin, between Show and Hide
 * calls.
 */
using UnityEngine;

public class Credits : MonoBehaviour {

	public GUISkin skin;
	public string text = "Fox Run";

	private bool shown;

	public void Show () {
		shown = true;
	}

	public void Hide () {
		shown = false;
	}

	private void OnGUI () {
		if (shown) {
			GUI.skin = skin;
			GUI.Label(new Rect(Screen.width * 0.1f, Screen.height * 0.1f, Screen.width * 0.7f, Screen.height * 0.7f), text);
		}
	}
}
