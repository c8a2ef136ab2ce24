/*
 * Pins the object to its starting height every frame. touched becomes true whenever any collider
 * enters or stays; nothing here resets it.
 */
using UnityEngine;

public class PerfectJump : MonoBehaviour {

	private float startHeight;
	
	public bool touched;

	private void Start () {

		startHeight = this.transform.position.y;
		
	}

	private void Update () {
		Vector3 pos = this.transform.position;
		pos.y = startHeight;
		this.transform.position = pos;
	}

	public void OnTriggerEnter(Collider col){
		touched = true;


	}

	public void OnTriggerStay(Collider col){
		touched = true;

		
	}
	

}
