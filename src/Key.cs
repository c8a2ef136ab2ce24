using UnityEngine;

public class Key : MonoBehaviour {

	private void OnTriggerEnter(Collider col) {
		if (col.gameObject.tag == "Player") {
			// the fox takes the hammer
			col.gameObject.GetComponent<Player>().GotKey(true);
			Destroy(gameObject);
		}
	}

}
