/*
 * Each frame, ping-pongs the material colour between colorStart and colorEnd over duration
 * seconds. It also moves the object along the player-to-pursuer vector captured at Start, covering
 * that full vector every duration seconds.
 */
using UnityEngine;

public class DecoyFade : MonoBehaviour {

	private GameController GC;

	private Vector3 moveDir;

	public float duration;
	public Color colorStart;
	public Color colorEnd;


	private void Start () {

		GC = GameObject.FindWithTag("GameController").GetComponent<GameController>();

		moveDir = GC.pursuer.transform.position - GC.player.transform.position;

	}

	private void Update () {

		float lerp = Mathf.PingPong(Time.time, duration) / duration;
		this.renderer.material.color = Color.Lerp(colorStart, colorEnd, lerp);

		this.transform.Translate(moveDir/duration*Time.deltaTime);


	}
}
