/*
 * Adds frame time while running and, once it has been run, labels the elapsed seconds to one
 * decimal, so 12.34 shows as "12.3". Stopping keeps both the count and the label; only ResetTimer
 * zeroes the count.
 */
using UnityEngine;

public class Timer : MonoBehaviour {

	public bool show;
	public float time;

	private bool running;
	private GameController GC;

	private void Start () {
		GC = GetComponent<GameController>();
	}

	private void Update () {
		if (running) {
			time += Time.deltaTime;
		}
	}

	public void RunTimer (bool run) {
		running = run;
		if (run) {
			show = true;
		}
	}

	public void ResetTimer () {
		time = 0;
	}

	private void OnGUI () {
		if (show) {
			GUI.skin = GC.skin;
			GUI.Label(new Rect(GC.ScW(85), GC.ScH(2), GC.ScW(15), GC.ScH(10)), time.ToString("0.0"));
		}
	}
}
