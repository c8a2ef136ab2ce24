using UnityEngine;

public class Level : MonoBehaviour {

	public PlayType playType;
	public bool levelAchievementOk = true;
	public int achievement = -1; // index in Achievements.achievements, -1 for none

	private GameController GC;

	private void Start () {
		GC = GameObject.FindWithTag("GameController").GetComponent<GameController>();

		// normal and bonus levels open through the level entry briefing, which brings the player back
		if ((playType == PlayType.Normal || playType == PlayType.Bonus) && GC.lastScene != Application.loadedLevel) {
			GC.lastScene = Application.loadedLevel;
			Application.LoadLevel(13);
		} else {
			GC.RestartValues(playType);
		}
	}

	// the finish trigger at the map's end
	private void OnTriggerEnter (Collider col) {
		if (col.gameObject.tag == "Player") {
			EndLevel(col.gameObject);
		}
	}

	public void EndLevel (GameObject player) {
		Player playerS = player.GetComponent<Player>();

		GC.PauseGame();
		playerS.HappyFox();

		if (levelAchievementOk && achievement != -1) {
			GC.ach.Unlock(achievement);
		}

		if (GC.playType == PlayType.Normal && playerS.bonusItem > 0) {
			// the bonus chase of this level comes next
			if (GC.levelProgression == Application.loadedLevel)
				GC.levelProgression++;
			GC.SaveGameProgress();
			GC.playType = PlayType.Menu;
			GC.ClosingSceneAndStart(Application.loadedLevel + 7, true);
		} else {
			GC.EndLevel(false);
		}
	}
}
