/*
 * Spins the object around its up axis by speed degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

	public float speed;
	
	private void Update () {
	
		transform.Rotate(Vector3.up * Time.deltaTime * speed);
		
	}
}
