/*
 * A pickup: when a Player-tagged collider enters its trigger, it notifies that Player and raises
 * GUIC's bonusItem flag. It then hides its renderer, and after messageShowTime seconds it clears
 * the flag and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class BonusItem : MonoBehaviour {

	private GUIController GUIC;
	
	public float messageShowTime = 2f;
	
	private void Start() {
		GUIC = GameObject.FindWithTag("GameController").GetComponent<GUIController>();
	}
	
	private void OnTriggerEnter(Collider col) {
		if (col.gameObject.tag == "Player") {
			Player player = col.gameObject.GetComponent<Player>();
			player.GetBonusItem();
			GUIC.bonusItem = true;
			StartCoroutine("EndShowMessage");
		}
	}
	
	private IEnumerator EndShowMessage() {
		//desactivo el item
		renderer.enabled = false;
		yield return new WaitForSeconds(messageShowTime);
		GUIC.bonusItem = false;
		//borro el objeto
		Destroy(gameObject);
	}
	
}
