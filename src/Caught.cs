/*
 * As soon as the object starts, swaps the renderer's main texture twice: to caughtTex2 after 0.5
 * seconds, then to caughtTex3 half a second later.
 */
using UnityEngine;
using System.Collections;

public class Caught : MonoBehaviour {

	public Texture caughtTex2;
	public Texture caughtTex3;

	private void Start(){
		

		StartCoroutine("ChangeCaughtTex");


	}

	IEnumerator ChangeCaughtTex() {

		yield return new WaitForSeconds(0.5f);
		renderer.material.SetTexture("_MainTex", caughtTex2);
		yield return new WaitForSeconds(0.5f);
		renderer.material.SetTexture("_MainTex", caughtTex3);
	}

}
