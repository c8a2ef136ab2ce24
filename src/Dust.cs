/*
 * Shows the dust renderer for showTime seconds on each StartAnimation call. Stopping the running
 * coroutine first makes a repeat call restart the full showing.
 */
using UnityEngine;
using System.Collections;

public class Dust : MonoBehaviour {

	public float showTime = 0.5f;

	private void Awake () {
		renderer.enabled = false;
	}

	public void StartAnimation () {
		StopCoroutine("Show");
		StartCoroutine("Show");
	}

	private IEnumerator Show () {
		renderer.enabled = true;
		yield return new WaitForSeconds(showTime);
		renderer.enabled = false;
	}
}
