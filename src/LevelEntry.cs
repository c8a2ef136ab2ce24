/*
 * Shows a pre-level briefing, then loads the level recorded in GC.lastScene. OnGUI draws one panel
 * at a time from an else-if chain, starting one second after the scene loads. When lastScene is
 * below 8, it shows the game explanation, then a panel for each reward GC has enabled, then a
 * ready prompt; otherwise it shows the chicken explanation and the ready prompt. Each Next click
 * sets the flag that skips its panel, so the next panel appears on the following GUI event.
 */
using UnityEngine;
using System.Collections;

public class LevelEntry : MonoBehaviour {

	private GameController GC;

	public GUISkin skin;
	public Texture2D houndIcon;
	public Texture2D chickenIcon;
	public Texture2D accessIcon;
	public Texture2D sustenanceIcon;
	public Texture2D speedIcon;
	public Texture2D hammerIcon;
	public Texture2D breakIcon;


	/// <summary>
	/// These are kept on this component, so they start false each time it is created; the game and
	/// bonus explanation flags live on GC instead.
	/// </summary>
	private bool accessShown;
	private bool sustenanceShown;
	private bool speedShown;
	private bool breakShown;
	
	private bool ready;
	private Blocks blocksS;

	private void Start () {

		GC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		// Puts GC into the menu play type, then opens the Blocks found on the EndScreen-tagged
		// object; StartLevel closes them again.
		GC.RestartValues(PlayType.Menu);

		blocksS = GameObject.FindWithTag("EndScreen").GetComponent<Blocks>();
		blocksS.Open();


	}

	private void OnGUI () {

		GUI.skin = skin;

		if (GC.lastScene<8) {

			if (Time.timeSinceLevelLoad > 1) {

				// Example: with rewAccess and rewSpeed on, clicks step through the hound
				// explanation, then access, then speed, then the ready prompt. Rewards that are
				// off fail their own condition and are skipped.
				if (!GC.gameExplanation) {
					GUI.Label(new Rect(CenterW(50), ScH(0), ScW(50), ScH(50)), houndIcon);


					GUI.Label(new Rect(CenterW(80), ScH(50), ScW(80), ScH(20)), "Try to outrun the pursuing\nhound by jumping and sliding\nto avoid the obstacles.","TutorialMessage");
					if (GUI.Button(new Rect(ScW(75), ScH(75), ScW(20), ScH(20)),"Next","GenericButton")) 
					{ 
						GC.ClickSound();
						GC.gameExplanation = true;
					}
					
				} else if (GC.rewAccess && !accessShown) {
				
					GUI.Label(new Rect(CenterW(50), ScH(0), ScW(50), ScH(50)), accessIcon);
					GUI.Label(new Rect(CenterW(80), ScH(50), ScW(80), ScH(20)), "Get the key to unlock\naccess to the bonus level.","TutorialMessage");
					if (GUI.Button(new Rect(ScW(75), ScH(75), ScW(20), ScH(20)),"Next","GenericButton")) 
					{ 
						GC.ClickSound();
						accessShown = true;
					}
				} else if (GC.rewSustenance && !sustenanceShown) {
				
					GUI.Label(new Rect(CenterW(50), ScH(0), ScW(50), ScH(50)), sustenanceIcon);
					GUI.Label(new Rect(CenterW(80), ScH(50), ScW(80), ScH(20)), "Pickup a fox decoy to\ngain an extra chance\nif the dog catches you.","TutorialMessage");
					if (GUI.Button(new Rect(ScW(75), ScH(75), ScW(20), ScH(20)),"Next","GenericButton")) 
					{ 
						GC.ClickSound();
						sustenanceShown = true;
					}
				} else if (GC.rewSpeed && !speedShown) {
				
					GUI.Label(new Rect(CenterW(50), ScH(0), ScW(50), ScH(50)), speedIcon);
					GUI.Label(new Rect(CenterW(80), ScH(50), ScW(80), ScH(20)), "Get a speed boost\nby running over lightning bolts.","TutorialMessage");
					if (GUI.Button(new Rect(ScW(75), ScH(75), ScW(20), ScH(20)),"Next","GenericButton")) 
					{ 
						GC.ClickSound();
						speedShown = true;
					}
				} else if (GC.rewBreak && !breakShown) {
				
					// The only panel that places two icons side by side instead of one centred
					// icon.
					GUI.Label(new Rect(ScW(10), ScH(0), ScW(50), ScH(50)), hammerIcon);
					GUI.Label(new Rect(ScW(50), ScH(15), ScW(20), ScH(20)), breakIcon);
					GUI.Label(new Rect(CenterW(80), ScH(50), ScW(80), ScH(20)), "When carrying a hammer\n you will be able to pass\nthrough weakened blocks.","TutorialMessage");
					if (GUI.Button(new Rect(ScW(75), ScH(75), ScW(20), ScH(20)),"Next","GenericButton")) 
					{ 
						GC.ClickSound();
						breakShown = true;
					}
				} else if (!ready) {
					GUI.Label(new Rect(CenterW(80), CenterH(20), ScW(80), ScH(20)), "Are you ready?.","TutorialMessage");
					if (GUI.Button(new Rect(ScW(75), ScH(75), ScW(20), ScH(20)),"I am!","GenericButton")) 
					{ 
						GC.ClickSound();
						// Setting ready ends the chain, so the button disappears and StartLevel
						// cannot be started a second time.
						ready = true;
						StartCoroutine(StartLevel());
					}
				}
			}
		} else {

			if (Time.timeSinceLevelLoad > 1) {
				
				if (!GC.bonusExplanation) {
					GUI.Label(new Rect(CenterW(50), ScH(0), ScW(50), ScH(50)), chickenIcon);
					GUI.Label(new Rect(CenterW(80), ScH(50), ScW(80), ScH(20)), "Catch that chicken!\nDon't let it run too far\nor it will run away.","TutorialMessage");
					if (GUI.Button(new Rect(ScW(75), ScH(75), ScW(20), ScH(20)),"Next","GenericButton")) 
					{ 
						GC.ClickSound();
						GC.bonusExplanation = true;
					}
				} 
				else if (!ready) {
					GUI.Label(new Rect(CenterW(80), CenterH(20), ScW(80), ScH(20)), "Are you ready?.","TutorialMessage");
					if (GUI.Button(new Rect(ScW(75), ScH(75), ScW(20), ScH(20)),"I am!","GenericButton")) 
					{ 
						GC.ClickSound();
						ready = true;
						StartCoroutine(StartLevel());
					}
				}
			}
		}
	}

	IEnumerator StartLevel() {
		// Music fade and block closing start first; after one second, audio 0 is stopped and the
		// scene is replaced.
		GC.FadeMusic();
		blocksS.Close();
		yield return new WaitForSeconds(1);
		GC.audios[0].Stop();
		Application.LoadLevel(GC.lastScene);
		
	}
	
	//SCREEN RELATIVE: Return a porcentaje of the width of the screen
	public float ScW(float percentaje) {
		return Screen.width * percentaje/100;
	}
	//SCREEN RELATIVE: Return a porcentaje of the height of the screen
	public float ScH(float percentaje) {
		return Screen.height * percentaje/100;
	}
	//SCREEN RELATIVE: Returns the position to be centered horizontally for a rect size
	public float CenterW(float size) {
		return Screen.width*0.5f - ScW(size*0.5f);
	}
	//SCREEN RELATIVE: Returns the position to be centered vertically for a rect size
	public float CenterH(float size) {
		return Screen.height*0.5f - ScH(size*0.5f);
	}

}
