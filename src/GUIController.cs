/*
 * While bonusItem is set, draws a label announcing a bonus level, sized through the GameController
 * on the same object.
 */
using UnityEngine;

public class GUIController : MonoBehaviour {

	public bool bonusItem;

	private GameController GC;

	private void Start () {
		GC = GetComponent<GameController>();
	}

	private void OnGUI () {
		if (bonusItem) {
			GUI.skin = GC.skin;
			GUI.Label(new Rect(GC.CenterW(60), GC.ScH(20), GC.ScW(60), GC.ScH(20)), "Bonus item!\nA bonus level awaits you.", "TutorialMessage");
		}
	}
}
