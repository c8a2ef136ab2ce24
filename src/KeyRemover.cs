/*
 * When a Player-tagged collider enters, calls that Player's DeleteKey and destroys this object.
 */
using UnityEngine;

public class KeyRemover : MonoBehaviour {
	
	private void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == "Player") {
			col.gameObject.GetComponent<Player>().DeleteKey();
			Destroy(this.gameObject);
		}
	}

}
