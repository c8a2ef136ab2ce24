/*
 * Child trigger that calls ObstacleCleared on its parent Obstacle when the object named PlayerBody
 * leaves it.
 */
using UnityEngine;

public class ObstacleApex : MonoBehaviour {

	Obstacle parent;

	void Start () {
	
		parent = transform.parent.GetComponent<Obstacle>();

	}

	void Update () {
	
	}

	void OnTriggerExit( Collider col ) {

		if( col.gameObject.name == "PlayerBody" ) {
			
			parent.ObstacleCleared();
			
		}


	}


}
