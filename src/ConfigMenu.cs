/*
 * Draws a settings screen in immediate-mode GUI. Every control reads or writes fields on the
 * GameController that Start finds by tag, so changes land on that shared object rather than here.
 * OnGUI runs on each GUI event, so every button is rebuilt each time and acts on the event in
 * which it reports a click. Local bools show or hide the feedback text, the difficulty and level
 * panels and the ID field; the reward toggles and their sub-panel flags live on GC. Layout uses
 * screen-percentage helpers, and group-percentage helpers inside the two panels.
 */
using UnityEngine;
using System;

public class ConfigMenu : MonoBehaviour {

	GameController GC;
	public GUISkin skin;

	bool showFeedback;//config
	bool showDifficulty;
	bool showLevels;
	string feedbackMessage;
	string exportMessage;
	bool showIDField;
	string idField;
	
	private void Start() {

		GC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		idField = GC.testerID.ToString();

	}

	private void Update () {

	}

	private void GetID() {
		// If idField doesn't parse as an int, TryParse writes 0, so typing "abc" or clearing the
		// field sets testerID to 0.
		int.TryParse(idField, out GC.testerID);
	}

	private void OnGUI () {
		
		GUI.skin = skin;

		if (GUI.Button(new Rect(ScW(0), ScH(0), ScW(20), ScH(20)), "Back", "GenericButton")) {
			GC.ClickSound();
			Application.LoadLevel(GC.lastScene);
		}
		
		
		if (GUI.Button(new Rect(ScW(30), ScH(0), ScW(20), ScH(20)),"Levels", "GenericButton")) {
			GC.ClickSound();
			showLevels = !showLevels;
		}

		if (GUI.Button(new Rect(ScW(50), ScH(0), ScW(20), ScH(20)), "Difficulty" , "GenericButton")) {
			GC.ClickSound();
			showDifficulty = !showDifficulty;
		}

		if (showFeedback){

			// The colour of custom style 1 is switched before each draw. The first pass is painted
			// in typoBack, and the second, shifted left, is painted on top in typoFront. The style
			// is left at typoFront afterwards.
			skin.customStyles[1].normal.textColor = GC.typoBack;
			GUI.Label(new Rect(CenterW(60), ScH(20), ScW(60), ScH(20)), feedbackMessage, "TutorialMessage"); //textShadow
			skin.customStyles[1].normal.textColor = GC.typoFront;
			GUI.Label(new Rect(CenterW(65), ScH(25), ScW(60), ScH(20)), feedbackMessage, "TutorialMessage"); //text

			GUI.Label(new Rect(ScW(35), ScH(25), ScW(35), ScH(50)), exportMessage);
				

		}

		if (GUI.Button(new Rect(ScW(75), ScH(0), ScW(30), ScH(20)), "Sync", "GenericButton")){
			GC.ClickSound();
			// Stores the current Time.time as the zero point that Log subtracts from each event's
			// time.
			GC.syncTime = Time.time;

			showFeedback = true;
			feedbackMessage = "Sync Registered";
		}

		if(GUI.Button(new Rect(ScW(75), ScH(20), ScW(30), ScH(20)), "Enter ID","GenericButton")){
			GC.ClickSound();
			showIDField = true;
			GetID();
		}
		if (showIDField) {
			// Parsed again on every GUI event while the field is shown, so testerID follows each
			// keystroke.
			idField = GUI.TextField(new Rect(ScW(55), ScH(25), ScW(20), ScH(10)), idField);
			GetID();
		}

		if(GUI.Button(new Rect(ScW(75), ScH(40), ScW(30), ScH(20)), "Export\nLogs", "GenericButton")){
			GC.ClickSound();
			exportMessage = GC.GetComponent<Log>().SaveLog();
			// SaveLog returns the written path on success and an empty string on failure, so on
			// success the path itself becomes the export message shown on screen.
			if (exportMessage!=string.Empty) {
				feedbackMessage = "Log Export Successful";
			} else {
				feedbackMessage = "Log Export Fail";
			}
			showFeedback = true;
		}

		if(GUI.Button(new Rect(ScW(75), ScH(60), ScW(30), ScH(20)), "Erase Logs", "GenericButton")){
			GC.ClickSound();
			feedbackMessage = "No logs to delete";
			// Only log files for IDs 0 to 49 are looked for. The message becomes "All logs
			// deleted" if at least one of them existed.
			for(int i = 0;i<50;i++) {

				string path = Application.persistentDataPath + "/"+i+"FoxRunLog.txt";
				if (System.IO.File.Exists(path)) {
					System.IO.File.Delete(path);
					feedbackMessage = "All logs deleted";
				}
			}
			showFeedback = true;
		}

		if(GUI.Button(new Rect(ScW(75), ScH(80), ScW(30), ScH(20)), "Full Game \nReset", "GenericButton")){
			GC.ClickSound();
			GC.FullGameReset();
		}

		bool showTut = false;
		if(GC.tutorialDone==0){
			showTut = true;

		}

		// The style is named by the bool's text, "True" or "False", and a click flips tutorialDone
		// between 0 and 1.
		if(GUI.Button (new Rect(ScW(0), ScH(25), ScW(30), ScH(10)),"Do Tutorial: "+showTut, showTut.ToString())) { 
			GC.ClickSound();
			if(GC.tutorialDone==0){
				GC.tutorialDone = 1;
				
			}else{
				GC.tutorialDone = 0;
			}
		}


		//Leaderboards
		if (GUI.Button(new Rect(ScW(0), ScH(40), ScW(30), ScH(10)),"Glory: "+GC.rewGlory, (GC.rewLeaderboards && GC.rewAchievements).ToString()) ) { 
			// The Glory button gets the "True" style only when both leaderboards and achievements
			// are on. Clicking it only opens or closes their sub-panel.
			GC.ClickSound();
			GC.showGlory = !GC.showGlory;
		}
		
		if (GUI.Button(new Rect(ScW(0), ScH(50), ScW(30), ScH(10)),"Access: "+GC.rewAccess, GC.rewAccess.ToString()) ) { 
			GC.ClickSound();
			GC.rewAccess = !GC.rewAccess;
		}
		
		if (GUI.Button(new Rect(ScW(0), ScH(60), ScW(30), ScH(10)),"Sustenance: "+GC.rewSustenance, GC.rewSustenance.ToString()) ) { 
			GC.ClickSound();
			GC.rewSustenance = !GC.rewSustenance;
		}
		
		// As with Glory, the style is "True" only when both speed and break are on, and a click
		// only shows or hides their sub-panel.
		if (GUI.Button(new Rect(ScW(0), ScH(70), ScW(30), ScH(10)),"Facility: "+GC.rewFacility, (GC.rewSpeed && GC.rewBreak).ToString()) ) { 
			GC.ClickSound();
			GC.showFacility = !GC.showFacility;
		}
		
		if (GUI.Button(new Rect(ScW(0), ScH(80), ScW(30), ScH(10)),"Praise: "+GC.rewPraise, GC.rewPraise.ToString()) ) { 
			GC.ClickSound();
			GC.rewPraise = !GC.rewPraise;
		}
		
		if (GUI.Button(new Rect(ScW(0), ScH(90), ScW(30), ScH(10)),"Visual: "+GC.rewVisual, GC.rewVisual.ToString()) ) { 
			GC.ClickSound();
			GC.rewVisual = !GC.rewVisual;
		}

		if (GC.showGlory) {
			if (GUI.Button(new Rect(ScW(30), ScH(40), ScW(30), ScH(10)),"Leaderboards: "+GC.rewLeaderboards, GC.rewLeaderboards.ToString()) ) { 
				GC.ClickSound();
				GC.rewLeaderboards = !GC.rewLeaderboards;
			}
			
			if (GUI.Button(new Rect(ScW(30), ScH(50), ScW(30), ScH(10)),"Achievements: "+GC.rewAchievements, GC.rewAchievements.ToString()) ) { 
				GC.ClickSound();
				GC.rewAchievements = !GC.rewAchievements;
			}
		}

		if (GC.showFacility) {
			if (GUI.Button(new Rect(ScW(30), ScH(70), ScW(30), ScH(10)),"Speed: "+GC.rewSpeed, GC.rewSpeed.ToString()) ) { 
				GC.ClickSound();
				GC.rewSpeed = !GC.rewSpeed;
			}
		
			if (GUI.Button(new Rect(ScW(30), ScH(80), ScW(30), ScH(10)),"Break Blocks: "+GC.rewBreak, GC.rewBreak.ToString()) ) { 
				GC.ClickSound();
				GC.rewBreak = !GC.rewBreak;
			}
		}

		if (showDifficulty) {
			// The panel is 50% by 50% of the screen and centred. Inside BeginGroup, rects are
			// relative to the group, so the Gc helpers take scW and scH as the group size.
			GUI.BeginGroup (new Rect(CenterW(50), CenterH(50), ScW(50), ScH(50)));
			float scW = (ScW(50));
			float scH = (ScH(50));

			GUI.Box (new Rect(GcW(scW, (0)), GcH(scH, 0), GcW(scW, 100), GcH(scH, 100)),"Difficulty");

			int i = 0;

			// i counts rows from 1 and indexes difficulty[i-1]. Row i sits at 10+i*15 percent of
			// the group height, so the first row is at 25% and the fifth at 85%.
			foreach (int dificulty in GC.difficulty) {
				i++;
				GUI.Label(new Rect(GcW(scW, 10), GcH(scH, 10+i*15), GcW(scW, 20), GcH(scH, 10)), "Lvl "+i,"WhiteLabel");
				if(GUI.Button(new Rect(GcW(scW, 35), GcH(scH, 10+i*15), GcW(scW, 10), GcH(scH, 10)), "-","GenericButton")){
					GC.ClickSound();
					// Values are kept between 0 and 10; clicks past either end are ignored.
					if (GC.difficulty[i-1] > 0) {
						GC.difficulty[i-1]--;		
					}
				}
				GUI.Label(new Rect(GcW(scW, 50), GcH(scH, 10+i*15), GcW(scW, 10), GcH(scH, 10)), ""+GC.difficulty[i-1],"WhiteLabel");
				if(GUI.Button(new Rect(GcW(scW, 65), GcH(scH, 10+i*15), GcW(scW, 10), GcH(scH, 10)), "+","GenericButton")){
					GC.ClickSound();
					if (GC.difficulty[i-1] < 10) {
						GC.difficulty[i-1]++;	
					}
				}
			}

			GUI.EndGroup();
		}

		if (showLevels) {
			GUI.BeginGroup (new Rect(CenterW(30), CenterH(55), ScW(30), ScH(55)));
			
			float scW = (ScW(30));
			float scH = (ScH(55));
			
			GUI.Box (new Rect(GcW(scW, (0)), GcH(scH, 0), GcW(scW, 100), GcH(scH, 100)),"Levels");
			bool active;

			// Draws levels 1 to 5, giving the "True" style to those up to levelProgression. For
			// example, with levelProgression 3, levels 1-3 use "True" and levels 4-5 use "False".
			// Any click, on an active level or not, sets levelProgression to that level.
			for (int i = 1; i<6; i++){
				if (i<=GC.levelProgression) {
					active = true;
				} else {
					active = false;
				}
				if (GUI.Button(new Rect(GcW(scW, 2), GcH(scH, 2+i*15), GcW(scW, 80), GcH(scH, 16)), "Lvl "+i, active.ToString())) 
				{ 
					GC.levelProgression = i;
				}
			}


			GUI.EndGroup();
		}
	}

	//SCREEN RELATIVE: Return a porcentaje of the width of the screen
	public float ScW(float percentaje) {
		// Example: on a screen 800 wide, ScW(20) is 160.
		return Screen.width * percentaje/100;
	}
	//SCREEN RELATIVE: Return a porcentaje of the height of the screen
	public float ScH(float percentaje) {
		return Screen.height * percentaje/100;
	}
	//SCREEN RELATIVE: Returns the position to be centered horizontally for a rect size
	public float CenterW(float size) {
		// Example: on a screen 800 wide, CenterW(60) = 400 - 240 = 160, which centres a rect 60%
		// wide.
		return Screen.width*0.5f - ScW(size*0.5f);
	}
	//SCREEN RELATIVE: Returns the position to be centered vertically for a rect size
	public float CenterH(float size) {
		return Screen.height*0.5f - ScH(size*0.5f);
	}

	//GROUP RELATIVE: Return a porcentaje of the width of the group
	public float GcW(float size, float percentaje) {
		return size * percentaje/100;
	}
	//GROUP RELATIVE: Return a porcentaje of the height of the group
	public float GcH(float size, float percentaje) {
		return size * percentaje/100;
	}
	//GROUP RELATIVE: Returns the position to be centered horizontally for a rect size
	public float CenterGW(float gSize, float size) {
		return gSize*0.5f - GcW(gSize, size*0.5f);
	}
	//GROUP RELATIVE: Returns the position to be centered vertically for a rect size
	public float CenterGH(float gSize, float size) {
		return gSize*0.5f - GcH(gSize, size*0.5f);
	}

}
