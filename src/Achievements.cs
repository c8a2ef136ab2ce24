/*
 * Records achievements unlocked by index, the first time only, and keeps the latest on the HUD
 * while GameController's rewAchievements is set. GC comes from the same object in Start, so OnGUI
 * relies on Start having run.
 */
using UnityEngine;

public class Achievements : MonoBehaviour {

	public Achievement[] achievements;
	public int newUnlocked = -1; // announced on the HUD

	private GameController GC;

	private void Start () {
		GC = GetComponent<GameController>();
	}

	public void Unlock (int index) {
		// A repeat unlock changes nothing, so newUnlocked keeps the last new one.
		if (!achievements[index].completed) {
			achievements[index].completed = true;
			newUnlocked = index;
		}
	}

	private void OnGUI () {
		if (newUnlocked != -1 && GC.rewAchievements) {
			GUI.skin = GC.skin;
			GUI.Label(new Rect(GC.CenterW(60), GC.ScH(35), GC.ScW(60), GC.ScH(20)), "Achievement unlocked!\n" + achievements[newUnlocked].name, "TutorialMessage");
		}
	}
}
