/*
 * Plays clips by name; Scenes gives the curtain clips called Open and Close, matching these
 * defaults.
 */
using UnityEngine;

// The curtain between scenes.
public class Blocks : MonoBehaviour {

	public string openClip = "Open";
	public string closeClip = "Close";

	public void Open () {
		animation.Play(openClip);
	}

	public void Close () {
		animation.Play(closeClip);
	}
}
