using UnityEngine;

[System.Serializable]
public class Achievement {

	public string name; // also its PlayerPrefs key
	public bool completed;
}
