/*
 * Each frame, moves every child whose renderer is not visible to the spawner's x, writing that
 * world x into the child's local position.
 */
using UnityEngine;

public class ParallaxScrolling : MonoBehaviour {

	public float scrollingSpeed;
	public Transform spawner;
	public Transform despawner;
	
	private void Start () {

	}

	private void Update () {
		foreach(Transform parallax in transform) {
			//wrap around
			if (parallax.renderer.isVisible == false) {
				
				Vector3 movePos = parallax.localPosition;
				movePos.x = spawner.position.x;
				parallax.localPosition = movePos;
				
			}
		}
	}
}
