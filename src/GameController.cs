/*
 * Keeps one scene-surviving controller that runs each level's lifecycle. Restart re-finds the
 * player, pursuer or chicken, camera and end-screen by tag whenever a scene starts, because
 * references from the previous scene go stale. Update waits three seconds for the countdown, then
 * starts the run and turns keyboard and touch input into PlayerStateMachine flags. Level ends and
 * menu buttons go through ClosingSceneAndStart, which closes the end-screen blocks, waits a second
 * and loads the next scene. Progress, achievements and high scores are kept in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour {

	public GameObject player;
	public Player playerScript;
	public GameObject pursuer;
	public Pursuer pursuerScript;
	public GameObject chicken;
	public Chicken chickenScript;
	public LevelImport levelImportScript;
	public GameObject camera;
	public GUISkin skin;
	public bool gamePause;
	public Timer timer;
	public int lastJumpHoldTime;
	public Texture2D foxIcon;
	public Texture2D houndIcon;
	public Texture2D[] slider;

	//These variables capture input from the iphone
	private bool iphoneSlideStart;
	private bool iphoneJumpStart;
	private bool iphoneSlide;
	private bool iphoneJump;
	private bool iphoneJumpEnd;
	private bool iphoneSlideEnd;	

	public bool dashing;
	private bool jumpReleased = true;
	private bool menu;
	public bool displayCountDown;
	private bool showGameOver;
	public int restartLevel;
	public PlayType playType; //0 = Menu , 1 = TutorialVideo , 2 = TutorialRun , 3 = Normal , 4 = Bonus
	public int tutorialProgression;
	public int levelProgression;
	public static GameController Instance;
	public ArrayList highScores;
	public int hasLive;
	public bool showFacility;
	public bool showGlory;
	public int tutorialDone;
	private bool enemyActive = true;
	public int numberOfLevels;
	public Blocks blocksS;
	public Achievements ach;
	
	//Achievement Variables
	public bool bonus;
	public bool dashUsed;

	//Game Animation
	Animation anim;
	PlayerStateMachine playerSM;

	//Game UI Textures
	public Texture pauseButtonTex;

	//Avoid Double Launch Method
	public bool closing;

	//Dog Biting
	public GameObject caught;

	//Bonus
	public int lastScene;
	public bool gameExplanation;
	public bool bonusExplanation;

	//Achievements
	public bool rewGlory = true;
	public bool rewLeaderboards = true;
	public bool rewAchievements = true;
	public bool rewFacility = true;
	public bool rewSpeed = true;
	public bool rewBreak = true;
	public bool rewSustenance = true;
	public bool rewVisual = true;
	public bool rewPraise = true;
	public bool rewAccess = true;

	//Testers
	public int testerID;
	
	//RunningProgression
	public float syncTime;
	
	//Gameplay Variables
	public bool canDash = true;
	public int[] difficulty;
	
	//Music
	public AudioSource[] audios;
	private bool lowerMusic;

	//////// ENEMY
	private float enemyDistance = 2f;
	
	//Game Values
	private bool pauseButtonEnabled;
	/// <summary>
	/// Next whole-number camera x that raises cameraMovedEnough. It rises by at most one per frame,
	/// so a camera that jumps several units catches up over several frames.
	/// </summary>
	private int cameraLastIntegerPos = 8; 
	
	//Colors
	public Color typoBack;
	public Color typoFront;
	
	/// <summary>
	/// The first instance registers itself and survives scene loads. Any later copy, such as the
	/// one in a reloaded scene, is destroyed at once so only one controller runs.
	/// </summary>
	void Awake(){
		Screen.SetResolution(960 , 640, false);
		
		if(Instance){
			DestroyImmediate(gameObject);
		}else{
			DontDestroyOnLoad(gameObject);
			Instance = this;
		}
	}

	public void Start(){
		ach = GetComponent<Achievements>();
		// Runs in Start rather than Awake because it reads ach.achievements, and ach is only
		// assigned on the line above.
		LoadGameProgress();
	}

	public void Restart(){
		if(playType != PlayType.Menu){
			player = GameObject.FindWithTag("Player");
			playerScript = player.GetComponent<Player>();
			playerSM = player.GetComponent<PlayerStateMachine>();
			levelImportScript = GameObject.FindWithTag("LevelImporter").GetComponent<LevelImport>();
			anim = GameObject.FindWithTag("InGameMenu").GetComponent<Animation>();
		}
		if(playType == PlayType.Normal){
			pursuer = GameObject.FindWithTag("Pursuer");
			if(pursuer != null){
				pursuerScript = pursuer.GetComponent<Pursuer>();
			}
		}else if( playType == PlayType.Bonus){
			chicken = GameObject.FindWithTag("Chicken");
			if(chicken != null){
				chickenScript = chicken.GetComponent<Chicken>();
			}
		}
		
		ach.newUnlocked = -1;
		camera = GameObject.FindWithTag("MainCamera");
		blocksS = GameObject.FindWithTag("EndScreen").GetComponent<Blocks>();
		
		Time.timeScale = 1;

		if(playType == PlayType.Menu){
			// Near startup the menu blocks open after a one-second delay through WaitForLoad;
			// later returns to the menu open them immediately.
			if(Time.realtimeSinceStartup < 5){
				StartCoroutine(WaitForLoad());
			}else{	
				blocksS.Open();
			}
		}
		
		// Every level starts paused; the Update countdown unpauses it.
		PauseGame();

	}
	
	IEnumerator WaitForLoad(){
		yield return new WaitForSeconds(1);
		blocksS.Open();
	}
	
	public void ClosingGameController(){
		pauseButtonEnabled = false;
		menu = false;
		// Clearing closing lets ClosingSceneAndStart accept a new request after the load.
		closing = false;
		displayCountDown = false;
		timer.show = false;
	}

	void Update(){
		Cheats ();
		
		if(playType != PlayType.Menu){
			// Example: when the camera reaches x = 9.3, Floor gives 9, which is greater than 8.
			// The counter becomes 9 and the importer is told the camera moved.
			if(Mathf.Floor(camera.transform.position.x) > cameraLastIntegerPos){
				cameraLastIntegerPos++;
				levelImportScript.cameraMovedEnough = true;
			}
			
			// After three seconds the one-time block runs once, guarded by displayCountDown.
			// StartRun is then called again on every later frame.
			if(Time.timeSinceLevelLoad > 3f){
				if(displayCountDown){
					blocksS.Open();
					timer.RunTimer(true);
					displayCountDown = false;
					UnPauseGame();
					playerScript.audios[7].Play ();
					if(pursuerScript != null)
						pursuerScript.audios[2].Play ();
				}
				
				if(playType == PlayType.Normal){
					if(pursuerScript != null){
						pursuerScript.StartRun();
						enemyDistance = (player.transform.position.x - pursuer.transform.position.x);
					}
				}
				else if(playType == PlayType.Bonus){
					chickenScript.StartRun();
				}
			
				if(playType != PlayType.Menu && !gamePause){
					GetInput ();
				}
			}
		}
		
		// Lowers the music by 0.005 per frame, so from 0.3 it takes about 60 frames. The volume is
		// then reset to 0.3 so the next Play is audible.
		if(lowerMusic){
			audios[0].volume-=0.005f;
			if(audios[0].volume <= 0){
				audios[0].Stop();
				audios[0].volume = 0.3f;
				lowerMusic = false;
			}
		}
	}
	
	void Cheats(){
		// Releasing S grants the bonus item and ends the current level at once.
		if(Input.GetKeyUp(KeyCode.S)){
			print("Cheating");
			playerScript.GetBonusItem();
			GameObject.Find("Level").GetComponent<Level>().EndLevel(player);
		}
	}
	
	public void RestartValues(PlayType type){
		playType = type;
		Restart ();
		timer.ResetTimer();
		pauseButtonEnabled = true;
		if(type != PlayType.Menu)
			displayCountDown = true;
		// Brings the camera counter and enemy gap back to their starting values for the new run.
		cameraLastIntegerPos = 8; 
		enemyDistance = 2f;

	}

	void LateUpdate(){
		// TutorialEndLevel queues restarts here, and they run after Update. The field is cleared
		// before the call so the restart fires once. A value of 0 means nothing is queued, so
		// scene 0 cannot be queued this way.
		if(restartLevel != 0){
			int temp = restartLevel;
			restartLevel = 0;
			ClosingSceneAndStart(temp, true);
		}
	}
	
	public void EndLevel(bool restart){
		switch(playType){
			case PlayType.TutorialVideo:
				TutorialEndLevel();
				break;
			case PlayType.TutorialRun:
				TutorialEndLevel();
				break;
			case PlayType.Normal:
				if(restart){
					ClosingSceneAndStart(Application.loadedLevel, true);
				}else{
					// Progression only advances when the finished scene is the furthest one
					// reached, so replaying an earlier level does not skip ahead.
					if(levelProgression == Application.loadedLevel)
						levelProgression++;
					SaveGameProgress();
					// At progression 6 the value becomes 7 and scene 14 loads. The bump happens
					// after SaveGameProgress, so it reaches PlayerPrefs only at a later save.
					if(levelProgression == 6){
						levelProgression++;
						ClosingSceneAndStart(14, true);
					} else {
						ClosingSceneAndStart(7, true);
					}
				}
				break;
			case PlayType.Bonus:
				SaveGameProgress();
				if(levelProgression == 6){
						levelProgression++;
						ClosingSceneAndStart(14, true);
					} else {
						ClosingSceneAndStart(7, true);
					}
				break;
		}
		
		playType = PlayType.Menu;
	}

	/// <summary>
	/// The closing flag stops a second request while a load is under way. Passing -1 lets the
	/// method pick the target: scene 14 when levelProgression is 6 (bumping it to 7), otherwise
	/// scene 7.
	/// </summary>
	public void ClosingSceneAndStart(int level, bool blocks){
		if(!closing){
			if(level == -1){
				if(levelProgression == 6){
					levelProgression++;
					level = 14;					
				}else{
					level = 7;
				}
			}
			closing = true;
			StartCoroutine(StartLevel(level, blocks));
		}
	}

	IEnumerator StartLevel(int level , bool blocks){
		// Music fades and then stops for every target except scenes 0, 6 and 7, so the same track
		// keeps playing across those.
		if(level != 6 && level != 7 && level != 0)
			FadeMusic();
		if(blocks)
			blocksS.Close();
		yield return new WaitForSeconds(1);
		if(level != 6 && level != 7 && level != 0){
			audios[0].Stop();
		}
		ClosingGameController();
		Application.LoadLevel(level);
	}

	private void TutorialEndLevel(){
		// Until tutorialProgression reaches 6, the tutorial scene is queued to reload through
		// restartLevel. At 6 the tutorial is marked done, saved, and scene 7 loads.
		if(tutorialProgression != 6){
			restartLevel = Application.loadedLevel;
		}else{
			tutorialDone = 1;
			
			SaveGameProgress();
			
			ClosingSceneAndStart(7, true);
		}
	}
	
	public void RestartLevel(){
		PauseGame();
		EndLevel(true);
	}

	/// <summary>
	/// Shows GAME OVER for one second, then reloads the scene through EndLevel(true). After a
	/// further 0.9 s it hides the text and sets the mode back to Menu.
	/// </summary>
	IEnumerator GameOver(){
		PauseGame();

		GetComponent<Log>().WriteToLog("Game Over");
		showGameOver = true;
		yield return new WaitForSeconds(1);
		EndLevel(true);
		yield return new WaitForSeconds(0.9f);
		
		playType = PlayType.Menu;
		showGameOver = false;
		
	}

	void LoadPlayerPref(){
	}

	/// <summary>
	/// Missing keys default to no life, tutorial not done and progression 1. Each achievement is
	/// stored as 1 or 0 under its own name.
	/// </summary>
	public void LoadGameProgress(){
		
		hasLive = PlayerPrefs.GetInt("playerHasLive", 0);
		tutorialDone = PlayerPrefs.GetInt("tutorialDone" , 0);
		levelProgression = PlayerPrefs.GetInt("levelProgression", 1);
		for(int i = 0 ; i < ach.achievements.Length ; i++){
			int retrieved = PlayerPrefs.GetInt(ach.achievements[i].name , 0);
			if(retrieved == 1){
				ach.achievements[i].completed = true;
			}
			else{
				ach.achievements[i].completed = false;
			}
		}
	}

	public void SaveGameProgress(){
		
		PlayerPrefs.SetInt("playerHasLive", hasLive);
		PlayerPrefs.SetInt("tutorialDone", tutorialDone);
		PlayerPrefs.SetInt("tutorialProgression", tutorialProgression);
		PlayerPrefs.SetInt("levelProgression", levelProgression);
		// Any exception while writing achievements is swallowed; the four values above are already
		// set by then.
		try{ 
		for(int i = 0 ; i < ach.achievements.Length ; i++){
			if(ach.achievements[i].completed){
				PlayerPrefs.SetInt(ach.achievements[i].name , 1);
			}
			else{
				PlayerPrefs.SetInt(ach.achievements[i].name , 0);
			}
		}
		}catch(System.Exception){}
	}
	
	/// <summary>
	/// Reads five slots per level, with keys such as highScore0Level3, and uses 999 for any slot
	/// that was never saved.
	/// </summary>
	public void LoadHighScores(int level){
		highScores = new ArrayList();
		string tempString;
		for(int i = 0 ; i < 5 ; i++){
			tempString = string.Format("highScore{0}Level{1}",i,level);
			highScores.Add(PlayerPrefs.GetFloat(tempString , 999));
		}
	}
	
	/// <summary>
	/// Expects highScores to hold at least five float entries, for example from LoadHighScores, or
	/// the index or cast fails.
	/// </summary>
	public void SaveHighScores(int level){
		string tempString;
		for(int i = 0 ; i < 5 ; i++){
			tempString = string.Format("highScore{0}Level{1}",i,level);
			PlayerPrefs.SetFloat(tempString , (float)highScores[i]);
		}
	}

	void SavePlayerPref(){
	}

	private void GetInput(){

		GetIphoneInputs();
		
		// Keyboard buttons and touch flags are combined, so either source drives the same
		// state-machine fields.
		if(Input.GetButtonDown("Slide") || iphoneSlideStart){
			playerSM.slideInputStart = true;
		}
		if(Input.GetButton("Slide") || iphoneSlide){
			playerSM.slideInput = true;
		}
		if(Input.GetButtonUp("Slide") || iphoneSlideEnd){
			playerSM.slideInput = false;
		}

		if(Input.GetButtonDown("Jump") || iphoneJumpStart){
			playerSM.jumpInputStart = true;
		}
		if(Input.GetButton("Jump") || iphoneJump){
			playerSM.jumpInput = true;
		}
		if(Input.GetButtonUp("Jump") || iphoneJumpEnd){
			playerSM.jumpInput = false;
		}
		// Touch flags are cleared after each use so a touch counts only for the frame it was read.
		ResetIphoneInputs();
	}

	/// <summary>
	/// The screen is split into thirds: the right third is jump, the left third is slide, and the
	/// middle is ignored. At 960 px wide, touches past x = 640 jump and those below 320 slide.
	/// </summary>
	private void GetIphoneInputs(){
		/// Iphone Controls ///
		foreach(Touch t in Input.touches){
			if(t.phase == TouchPhase.Ended){
				if(t.position.x > 2 * Screen.width/3){
					iphoneJumpEnd = true;
				}else if(t.position.x < Screen.width/3){
					iphoneSlideEnd = true;
				}
			}
			else if(t.phase == TouchPhase.Began){
				if(t.position.x > 2 * Screen.width/3){
					iphoneJumpStart = true;
				}else if(t.position.x < Screen.width/3){
					iphoneSlideStart = true;
				}
			}
			else if (t.phase != TouchPhase.Canceled){
				if(t.position.x < Screen.width/3){
					iphoneSlide = true;
				}else if(t.position.x > 2 * Screen.width/3){
					iphoneJump = true;
				}
			}
		}
		/// Iphone Controls ///
	}

	private void ResetIphoneInputs(){
		iphoneSlideStart = false;
		iphoneJumpStart = false;
		iphoneSlide = false;
		iphoneJump = false;
		iphoneJumpEnd = false;
		iphoneSlideEnd = false;
	}

	public void Bite(){
		// A held decoy absorbs one bite: the pursuer is knocked back and the life is used up.
		// Without one, both models are hidden, the caught prefab is shown, both stop moving and
		// GameOver starts.
		if(playerScript.hasLive){
			pursuerScript.KnockBack(3f);
			playerScript.StartLooseDecoyAnimation();
			playerScript.hasLive = false;
			hasLive = 0;
		}else{
			pursuerScript.Bite();
			player.GetComponentInChildren<MeshRenderer>().enabled = false;
			pursuer.GetComponentInChildren<MeshRenderer>().enabled = false;
			ShowDogBiting();
			playerScript.runningSpeed = 0;
			pursuerScript.speed = 0;
			StartCoroutine(GameOver());
		}
	}
	
	public void ShowDogBiting(){
		Instantiate(caught, player.transform.position , player.transform.rotation);
	}
	
	public void PauseGame(){
		timer.RunTimer(false);
		gamePause = true;
		// The try keeps pausing from failing when no player or running sound is available, as in
		// the menu.
		try{
		playerScript.audios[7].Stop();
		} catch(System.Exception){}
	}
	
	public void UnPauseGame(){
		timer.RunTimer(true);
		try{
		// The running sound resumes only if the player is still in the Run state.
		if(player.GetComponent<PlayerStateMachine>().currState == States.Run){
			playerScript.audios[7].Play();
		}
		} catch(System.Exception){}
		gamePause = false;
	}
	
	void OpenMenu(){
		PauseGame();
		StartCoroutine("AnimatedOpenMenu");
	}
	
	IEnumerator AnimatedOpenMenu(){
		anim["SlideIn"].time = 0;
		anim["SlideIn"].speed = 1;
		anim.Play();
		
		// The wait uses scaled time, so time is frozen only after the slide-in finishes; freezing
		// first would stall the coroutine.
		yield return new WaitForSeconds(anim.clip.length);
		
		Time.timeScale = 0;
		menu = true;
		
	}
	
	void CloseMenu(bool pause){
		StartCoroutine(AnimatedCloseMenu(pause));
	}
	
	IEnumerator AnimatedCloseMenu(bool pause){
		
		menu = false;
		// Plays the slide-in backwards from its end to slide the menu out. timeScale returns to 1
		// before the wait, or the 0.5 s wait would never end.
		anim["SlideIn"].time = anim["SlideIn"].length;
		anim["SlideIn"].speed = -1;
		anim.Play();
		Time.timeScale = 1;
		
		yield return new WaitForSeconds(0.5f);
		if(!pause){
			UnPauseGame();
		}
		
	}
	
	public void FullGameReset(){
		PlayerPrefs.DeleteAll();
		CloseMenu(true);
		ClosingGameController();
		Application.LoadLevel(0);
		// Once destroyed, this object tests false under Unity's equality rules, so Awake in the
		// reloaded scene can register a new Instance.
		DestroyImmediate(gameObject);
	}

	public void OnGUI(){
		GUI.skin = skin;
		
		if(displayCountDown){
			// Each digit is drawn twice, offset, in the back colour and then the front colour, for
			// a shadow. Example: at 1.2 s, 3.9 − 1.2 = 2.7 floors to 2.
			if(Time.timeSinceLevelLoad < 4){
				skin.customStyles[0].normal.textColor = typoBack;
				GUI.Label(new Rect(CenterW(30), CenterH(30), ScW(30), ScH(30)), Mathf.Floor((3.9f - Time.timeSinceLevelLoad)).ToString("#") , "CountDown");
				skin.customStyles[0].normal.textColor = typoFront;
				GUI.Label(new Rect(CenterW(27), CenterH(33), ScW(30), ScH(30)), Mathf.Floor((3.9f - Time.timeSinceLevelLoad)).ToString("#") , "CountDown");
			}
		}		

		if(playType == PlayType.Normal && !gamePause){

			GUI.DrawTexture(new Rect(CenterW(65) , ScH(95), ScW(65), ScH(5)), slider[1], ScaleMode.StretchToFill);
			GUI.DrawTexture(new Rect(ScW(15) , ScH(95), ScW(5), ScH(5)), slider[0]);
			GUI.DrawTexture(new Rect(ScW(80) , ScH(95), ScW(5), ScH(5)), slider[2]);
			
			// Maps player x from 0 to 500 onto 19 % to 81 % of the screen width. For example, x =
			// 250 gives 250·62/500 + 19 = 50 %.
			float foxPos = player.transform.position.x*62/500+19f;
			GUI.Label(new Rect(ScW(foxPos), ScH(83), ScW(10), ScH(20)), foxIcon);
			
			// The hound is drawn enemyDistance·5 units behind the player. With the default gap of
			// 2 that is 10 units, or 1.24 % of the width.
			float houndPos = (player.transform.position.x-enemyDistance*5)*62/500 + 19f;
			GUI.Label(new Rect(ScW(houndPos - 9.5f), ScH(82), ScW(10), ScH(20)), houndIcon);
		}
		
		//Control To Display The Menu Button
		if(!gamePause && playType != PlayType.Menu){
			if(pauseButtonEnabled){
				if(GUI.Button(new Rect(CenterW(10), ScH(1), ScW(10), ScW(10)) , string.Empty, "PauseButton")){
					// Opening the pause menu also marks the tutorial as done in memory; it is not
					// saved here.
					if(tutorialDone == 0){
					 tutorialDone = 1;
					}
					ClickSound();
					OpenMenu();
				}
			}
		}
		
		if(showGameOver){
			skin.customStyles[1].normal.textColor = typoBack;
			GUI.Label(new Rect(CenterW(90) , ScH(20) , ScW(90) , ScH(10)), "GAME OVER", "TutorialMessage");
			skin.customStyles[1].normal.textColor = typoFront;
			GUI.Label(new Rect(CenterW(92) , ScH(19) , ScW(90) , ScH(10)), "GAME OVER", "TutorialMessage");
		}
		
		//Menu Buttons
		if(menu){
			//Restart
			if(GUI.Button(new Rect(ScW(35.5f), ScH(21.8f), ScW(14.5f), ScH(22.2f)), string.Empty, "RestartButton")){
				ClickSound();
				CloseMenu(true);
				// In the tutorial run or menu mode, EndLevel(true) handles the restart directly;
				// other modes pause first through RestartLevel.
				if( playType == PlayType.TutorialRun || playType == PlayType.Menu){
					EndLevel(true);
				}else{
					RestartLevel();
				}
			}

			//Exit
			if(GUI.Button(new Rect(ScW(50), ScH(21.8f), ScW(14.5f), ScH(22.2f)), string.Empty, "ExitButton")){
				ClickSound();
				CloseMenu(true);
				ClosingSceneAndStart(7, true);
			}
			
			//Close Menu On Press Any Place
			if(GUI.Button(new Rect(ScW(0), ScH(0), ScW(100), ScH(100)), string.Empty)){
				CloseMenu(false);
			}
			
		}
		
		
	}

	public void ClickSound(){
		audios[1].Play();
	}
	
	public void FadeMusic(){
		lowerMusic = true;
	}
	
	/// <summary>
	/// Converts a percentage of the screen width to pixels; on a 960 px wide screen, ScW(30) gives
	/// 288.
	/// </summary>
	public float ScW(float percentaje){
		return (Screen.width * percentaje/100);
	}
	
	public float ScH(float percentaje){
		return (Screen.height * percentaje/100);
	}
	
	/// <summary>
	/// Left edge that centres a box of the given width percentage. For example, CenterW(30) on 960
	/// px gives 480 − 144 = 336.
	/// </summary>
	public float CenterW(float size){
		return Screen.width*0.5f-ScW(size*0.5f);
	}
	
	public float CenterH(float size){
		return Screen.height*0.5f-ScH(size*0.5f);
	}
	
}
