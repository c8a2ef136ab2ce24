/*
 * Moves the bonus chase's chicken to the right once StartRun is called, and stands still while the
 * game is paused. If it gets more than maxDistance ahead of the fox (more than 6 in Scenes, from a
 * start 4 ahead), the level ends as lost. A trigger touch by the fox ends the level through
 * Level.EndLevel.
 */
using UnityEngine;

public class Chicken : MonoBehaviour {

	public float speed = 5f;
	public float maxDistance = 10f; // farther ahead than this, it escapes
	public AudioSource[] audios; // 1: escaped

	private GameController GC;
	private GameObject player;
	private bool running;

	private void Start () {
		GC = GameObject.FindWithTag("GameController").GetComponent<GameController>();
		player = GameObject.FindWithTag("Player");
	}

	private void Update () {
		if (running && !GC.gamePause) {
			transform.Translate(speed * Time.deltaTime, 0, 0);

			// escaped
			if (transform.position.x - player.transform.position.x > maxDistance) {
				running = false;
				GC.PauseGame();
				player.GetComponent<Player>().SadFox();
				GC.EndLevel(false);
			}
		}
	}

	public void StartRun () {
		running = true;
	}

	// caught
	private void OnTriggerEnter (Collider col) {
		if (col.gameObject.tag == "Player") {
			running = false;
			GameObject.Find("Level").GetComponent<Level>().EndLevel(col.gameObject);
		}
	}
}
