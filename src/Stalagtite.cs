/*
 * When a Player-tagged collider enters its trigger, it clears the Level object's
 * levelAchievementOk flag and destroys itself.
 */
using UnityEngine;

public class Stalagtite : MonoBehaviour {

	private Level levelS;

	// Use this for initialization
	void Start () {
		levelS = GameObject.Find ("Level").GetComponent<Level>();
	}
	
	public void OnTriggerEnter (Collider col) {
		if (col.gameObject.tag == "Player") {
			levelS.levelAchievementOk = false;
			Destroy (gameObject);
		}
	}
}
