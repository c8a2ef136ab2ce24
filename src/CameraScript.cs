/*
 * Keeps the camera at its starting x distance from the fox, and lays a translucent full-screen
 * tint over the view while blue or red is switched on. Blue wins when both are on.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {

	public Texture tint; // plain white, coloured by blue or red
	public Color blue = new Color(0, 0, 1, 0.3f);
	public Color red = new Color(1, 0, 0, 0.3f);

	private Transform player;
	private float offset;
	private bool showBlue;
	private bool showRed;

	private void Start () {
		GameObject p = GameObject.FindWithTag("Player");
		// menu scenes have no fox
		if (p != null) {
			player = p.transform;
			// A camera at 8 and a fox at 4 give an offset of 4, kept as the fox runs.
			offset = transform.position.x - player.position.x;
		}
	}

	// follows the fox along x
	private void LateUpdate () {
		if (player != null) {
			Vector3 pos = transform.position;
			pos.x = player.position.x + offset;
			transform.position = pos;
		}
	}

	public void StartBlue () {
		showBlue = true;
	}

	public void StopBlue () {
		showBlue = false;
	}

	public void StartRed () {
		showRed = true;
	}

	public void StopRed () {
		showRed = false;
	}

	private void OnGUI () {
		if (showBlue || showRed) {
			GUI.color = showBlue ? blue : red;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), tint);
			GUI.color = Color.white;
		}
	}
}
