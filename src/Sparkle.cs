/*
 * Spins the object about the forward axis each frame while orbiting centre in the XY plane at
 * orbitSpeed degrees per second.
 */
using UnityEngine;

public class Sparkle : MonoBehaviour {

	public Vector3 centre;

	public float selfRotSpeed = 2.0f;
	public float orbitSpeed = 50.0f;
	public float orbitRadius = 1.0f;
	
	// Update is called once per frame
	void Update () 
	{	
		transform.RotateAround(Vector3.forward, selfRotSpeed * Time.deltaTime);

		transform.RotateAround(centre, Vector3.forward, orbitSpeed * Time.deltaTime);
	}


	public void SetCentre(Vector3 pos, float radius)
	{
		centre = pos;
		transform.position = centre;
		// Placing it radius units right of centre sets the orbit's size, since RotateAround keeps
		// that distance.
		transform.position += Vector3.right * radius;
	}

} //END
