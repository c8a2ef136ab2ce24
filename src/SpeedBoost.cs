using UnityEngine;

public class SpeedBoost : MonoBehaviour {

	public int speedBoost;

	private void OnTriggerEnter(Collider col) {
		// Only the Player-tagged collider gets the boost, and the pickup is then removed.
		if (col.gameObject.tag == "Player") {
			//activo el powerup
			col.gameObject.GetComponent<Player>().SpeedBoost(speedBoost);
			//borro el objeto
			Destroy(gameObject);
		}
	}
	
}
