/*
 * When the Player-tagged object enters this trigger, calls that player's GetLive and then destroys
 * this object.
 */
using UnityEngine;

public class Live : MonoBehaviour {


	void OnTriggerEnter( Collider col ) {

		if( col.gameObject.tag == "Player" ) {
	
			col.gameObject.GetComponent<Player>().GetLive();
			Destroy( gameObject );
		}
	
	}
}
