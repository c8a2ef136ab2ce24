using UnityEngine;
using System;

public class Log : MonoBehaviour {

	GameController GC;

	string fileName = string.Empty;

	private void Start() {

		GC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();

	}

	public string WriteToLog(string logEvent) {

		return "ok";
	}

	public string SaveLog() {
		
		return "ok";
	}

	private string GetDate() {
		string date = DateTime.Now.ToString("dd/MM/yyyy"); 
		
		return date;
	}
	
	private string GetTime() {
		string time = DateTime.Now.ToString("hh:mm:ss");
		
		return time;
	}
}
