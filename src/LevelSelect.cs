/*
 * Draws the level-select screen with Unity's immediate-mode GUI once the GameController's blocksS
 * animation has stopped. Start resets the controller to menu state and starts audio track 0 if it
 * isn't already playing. Each button plays the click sound, clears showLevels and asks the
 * controller to close the scene and start a scene index. Levels 2 to 5 respond only when
 * levelProgression is high enough, and a locked overlay is drawn over them otherwise. All
 * positions and sizes are percentages of the screen.
 */
using UnityEngine;

public class LevelSelect : MonoBehaviour {

	private GameController GC;

	public GUISkin skin;

	public Texture2D[] lockedLevelButtons;
	public Texture2D happyFox;

	public bool showLevels;

	// Use this for initialization
	void Start () {

		GC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		GC.RestartValues( PlayType.Menu );
		
		if( GC.audios[0].isPlaying == false ) {
			GC.audios[0].Play();
		}

	}


	void Update() {

		// Sets showLevels whenever the animation is not playing; only the button handlers clear
		// it.
		if( GC.blocksS.animation.isPlaying == false ) {
		
			showLevels = true;
		
		}

		
	}
	
	void OnGUI() {
		
		if( showLevels ) {

			GUI.skin = skin;
			
			// Home
			if( GUI.Button( new Rect(ScW(10), ScH(80), ScW(12), ScH(16)), string.Empty, "ButtonHome" ) ) {
				
				GC.ClickSound();
				showLevels = false;
				GC.ClosingSceneAndStart(0,true);
				
			}
			
			// Tutorial
			if( GUI.Button( new Rect(ScW(80), ScH(80), ScW(12), ScH(16)), string.Empty, "ButtonTutorial") ) {
				
				GC.ClickSound();

				GC.audios[0].Stop();
				
				showLevels = false;
				GC.tutorialProgression = 0;
				GC.ClosingSceneAndStart(6,true);

				
			}

			// Level 1
			if( GUI.Button( new Rect(ScW(9), ScH(50), ScW(12), ScH(16)), string.Empty, "LevelButton1" ) ) {
				
				GC.ClickSound();
				
				showLevels = false;
				GC.ClosingSceneAndStart(1,true);
				
			}
			// Level 2
			if( GUI.Button( new Rect(ScW(40), ScH(82), ScW(12), ScH(16)), string.Empty, "LevelButton2" ) ) {
				
				// Level n opens when levelProgression is at least n (here, greater than 1). This
				// is the complement of the "less than n" test that draws its locked overlay, so
				// each level button is either active or shown as locked.
				if( GC.levelProgression > 1 ) {
					
					GC.ClickSound();
					
					showLevels = false;
					GC.ClosingSceneAndStart(2,true);
					
				}
				
			}
			// Level 3
			if( GUI.Button( new Rect(ScW(70), ScH(61), ScW(12), ScH(16)), string.Empty, "LevelButton3" ) ) {
				
				if( GC.levelProgression > 2 ) {
					
					GC.ClickSound();
					
					showLevels = false;
					GC.ClosingSceneAndStart(3,true);
					
				}
				
			}
			// Level 4
			if( GUI.Button( new Rect(ScW(62), ScH(5), ScW(12), ScH(16)), string.Empty, "LevelButton4" ) ) {
				
				if( GC.levelProgression > 3) {
					
					GC.ClickSound();
					
					showLevels = false;
					GC.ClosingSceneAndStart(4,true);
					
				}
				
			}
			// Level 5
			if( GUI.Button( new Rect(ScW(24), ScH(10), ScW(12), ScH(16)), string.Empty, "LevelButton5" ) ) {
				
				if( GC.levelProgression > 4) {
					
					GC.ClickSound();
					
					showLevels = false;
					GC.ClosingSceneAndStart(5,true);
					
				}
				
			}
			
			// LOCKED LAYOUT
			if( Event.current.type == EventType.Repaint ) {
				
				// Level 2
				if( GC.levelProgression < 2 ) {
					// Drawn only during Repaint events, where GUIStyle.Draw paints. customStyles
					// indices 10 to 13 are positional in the skin and must match levels 2 to 5.
					skin.customStyles[10].Draw( new Rect(ScW(40), ScH(82), ScW(12), ScH(16)), true, false, false, false);
				}
			
				// Level 3
				if( GC.levelProgression < 3 ) {
					skin.customStyles[11].Draw( new Rect(ScW(70), ScH(61), ScW(12), ScH(16)), true, false, false, false);
				}
				
				// Level 4
				if( GC.levelProgression < 4 ) {
					skin.customStyles[12].Draw( new Rect(ScW(62), ScH(5), ScW(12), ScH(16)), true, false, false, false);
				}
				
				// Level 5
				if( GC.levelProgression < 5 ) {
					skin.customStyles[13].Draw( new Rect(ScW(24), ScH(10), ScW(12), ScH(16)), true, false, false, false);
				}
				
			}
			
			
		}
		
		
	}// OnGui
	
	/// <summary>
	/// Sizes are percentages of the screen: ScW(10) on a 1920-wide screen is 192 pixels.
	/// CenterW(20) on a 1000-wide screen gives 500 - 100 = 400, the left edge of a centred box 20%
	/// wide.
	/// </summary>
	public float ScW( float percentaje ) { return Screen.width*percentaje/100;	}
	public float ScH( float percentaje ) { return Screen.height*percentaje/100; }
	public float CenterW( float size ) { return Screen.width*.5f-ScW(size*.5f); }		
	public float CenterH( float size ) { return Screen.height*.5f-ScH(size*.5f); }		

	
}
