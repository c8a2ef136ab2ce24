using UnityEngine;

public class Cloud : MonoBehaviour {

	// Use this for initialization
	private void Start () {

	}
	
	// Update is called once per frame
	private void Update () {
	}

	private Vector3 staticPosition;
	public float height = 10;
	/// <summary>
	/// LateUpdate runs after every Update, so the height stays fixed whatever moved the object this
	/// frame.
	/// </summary>
	private void LateUpdate() {
		staticPosition = this.transform.position;
		staticPosition.y = height;
		this.transform.position = staticPosition;
	}

}
