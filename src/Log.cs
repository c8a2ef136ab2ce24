/*
 * Collects timestamped event lines in memory and, on demand, writes them to one file per tester ID
 * under persistentDataPath.
 */
using UnityEngine;
using System;

public class Log : MonoBehaviour {

	GameController GC;

	string fileName = string.Empty;
	string log = string.Empty; // the events kept until SaveLog

	private void Start() {

		GC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();

	}

	public string WriteToLog(string logEvent) {
		// Example: at Time.time 15.5 with syncTime 3.25, the third field is 12.25, following the
		// local date and time.
		string line = GetDate() + " " + GetTime() + " " + (Time.time - GC.syncTime).ToString("0.00") + " " + logEvent;
		log += line + "\n";
		return line;
	}

	public string SaveLog() {
		fileName = Application.persistentDataPath + "/" + GC.testerID + "FoxRunLog.txt";
		// WriteAllText replaces any existing file. On any exception, the empty string is returned
		// instead of the path.
		try {
			System.IO.File.WriteAllText(fileName, log);
		} catch (Exception) {
			return string.Empty;
		}
		return fileName;
	}

	private string GetDate() {
		return DateTime.Now.ToString("dd/MM/yyyy");
	}
	
	private string GetTime() {
		return DateTime.Now.ToString("hh:mm:ss");
	}
}
