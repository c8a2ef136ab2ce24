// The host's part: the scene table of Fox Run built in code, with the values Unity's inspector would hold.
// Art is a blank placeholder: every texture is an empty 1x1 named after what it stands for.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Register fills Host.Scenes with one builder per scene number. The skin and the level map it
/// makes are shared by every scene built later, so it must run before any Load.
/// </summary>
public static class Scenes {
	public const float Ground = 4.28f; // the height the fox runs at
	public const float Finish = 62;    // the level's finish trigger, at the map's end
	static GUISkin skin;
	static Texture2D map;

	/// <summary>
	/// Each name becomes one custom style in the skin. GUI calls that pass a style name, such as
	/// "TutorialMessage", find it there, and so does the shell's click by style.
	/// </summary>
	public static readonly string[] Styles = {
		"CountDown", "TutorialMessage", "PauseButton", "RestartButton", "ExitButton", "GoodJump", "FinishMessage",
		"GenericButton", "WhiteLabel", "InGameMessage", "LockedLevel2", "LockedLevel3", "LockedLevel4", "LockedLevel5",
		"ButtonHome", "ButtonTutorial", "LevelButton1", "LevelButton2", "LevelButton3", "LevelButton4", "LevelButton5",
		"InfoButtonBack", "True", "False" };

	/// <summary>
	/// Parallel to TutorialX: message i is shown by the trigger at TutorialX[i].
	/// </summary>
	public static readonly string[] TutorialTexts = { "Jump!", "Jump over it!", "Jump the tall one!", "Slide under!", "Jump the block!", "Slide!" };
	public static readonly float[] TutorialX = { 22.5f, 27.5f, 33.5f, 39.6f, 42.5f, 48.5f };

	public static void Register() {
		skin = new GUISkin { name = "Skin" };
		skin.customStyles = Array.ConvertAll(Styles, s => new GUIStyle(s));
		map = new Texture2D(1, 1) { name = "level" };
		// The map image is an embedded resource. Without it, GetManifestResourceStream returns
		// null and CopyTo throws.
		using (Stream png = typeof(Scenes).Assembly.GetManifestResourceStream("level.png")) {
			MemoryStream bytes = new MemoryStream();
			png.CopyTo(bytes);
			map.LoadImage(bytes.ToArray());
		}
		// Scene numbers: 0 is boot, 1 to 5 are the levels and 6 the tutorial. 7 is level select
		// and 8 to 12 the bonus chases of levels 1 to 5 (level + 7). 13 is level entry, 14 the end
		// screen and 15 config.
		Host.Scenes[0] = Boot;
		for (int n = 1; n <= 5; n++) {
			// A copy per pass, because otherwise every lambda would share n and see 6 when it
			// runs.
			int level = n;
			// Level n unlocks achievement n - 1: scene 3 gives index 2, Level3Achievement.
			Host.Scenes[level] = () => MakeLevel(PlayType.Normal, level - 1);
			Host.Scenes[level + 7] = () => MakeLevel(PlayType.Bonus, -1);
		}
		Host.Scenes[6] = () => MakeLevel(PlayType.TutorialVideo, -1);
		Host.Scenes[7] = () => { LevelSelect s = Menu<LevelSelect>(); s.skin = skin; s.lockedLevelButtons = Art(4, "locked"); s.happyFox = Art("happyFox"); };
		Host.Scenes[13] = () => {
			LevelEntry e = Menu<LevelEntry>();
			e.skin = skin;
			e.houndIcon = Art("hound"); e.chickenIcon = Art("chicken"); e.accessIcon = Art("access"); e.sustenanceIcon = Art("decoy");
			e.speedIcon = Art("speed"); e.hammerIcon = Art("hammer"); e.breakIcon = Art("break");
		};
		// Menu names its object after the type, so Find("EndScreen") gets the EndScreen menu
		// object, not the curtain, which only carries that tag.
		Host.Scenes[14] = () => { Menu<EndScreen>().skin = skin; GameObject.Find("EndScreen").AddComponent<Credits>().skin = skin; };
		Host.Scenes[15] = () => Menu<ConfigMenu>().skin = skin;
	}

	static Texture2D Art(string name) { return new Texture2D(1, 1) { name = name }; }
	/// <summary>
	/// Names are numbered from 0: Art(3, "slider") gives slider0, slider1 and slider2.
	/// </summary>
	static Texture2D[] Art(int n, string name) { Texture2D[] t = new Texture2D[n]; for (int i = 0; i < n; i++) t[i] = Art(name + i); return t; }

	static GameObject Make(string name, string tag, float x, float y) {
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// The object is parented first, so the position given is relative to the parent: Child(cam,
	/// "Spawner", 7.5f, 0) sits 7.5 to the right of the camera.
	/// </summary>
	static GameObject Child(GameObject parent, string name, float x, float y) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static BoxCollider Box(GameObject go, float w, float h, float d, bool trigger) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(w, h, d);
		box.isTrigger = trigger;
		return box;
	}

	static AudioSource[] Audios(GameObject go, int n) {
		AudioSource[] a = new AudioSource[n];
		for (int i = 0; i < n; i++) a[i] = go.AddComponent<AudioSource>();
		return a;
	}

	/// <summary>
	/// Made through Host.Prefab, so it stays out of the scene until instantiated. A width of 0
	/// gives no collider. Ground pieces (layer 10) get a depth of 4 against 1 for the rest, so
	/// Platform1 is 1 x 1 x 4.
	/// </summary>
	static GameObject Prefab(string name, int layer, float w, float h, bool trigger) {
		GameObject go = Host.Prefab(name);
		go.layer = layer;
		go.AddComponent<MeshRenderer>();
		if (w > 0) Box(go, w, h, layer == 10 ? 4 : 1, trigger);
		return go;
	}

	// The main camera and the block curtain, in every scene.
	static void Common() {
		// The camera starts at x 8, four units ahead of the fox's start at x 4; CameraScript keeps
		// that offset.
		GameObject cam = Make("Main Camera", "MainCamera", 8, 5);
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraScript>().tint = Art("tint");
		GameObject curtain = Make("Blocks", "EndScreen", 8, 5);
		Animation anim = curtain.AddComponent<Animation>();
		// The clip names match Blocks' default openClip and closeClip.
		anim.AddClip(new AnimationClip { name = "Open", length = 1 }, "Open");
		anim.AddClip(new AnimationClip { name = "Close", length = 1 }, "Close");
		curtain.AddComponent<Blocks>();
	}

	static T Menu<T>() where T : Component, new() {
		Common();
		return Make(typeof(T).Name, null, 0, 0).AddComponent<T>();
	}

	/// <summary>
	/// GameController, Achievements, GUIController and Timer share one object, because the last
	/// three take GameController through GetComponent in their Start.
	/// </summary>
	static void Boot() {
		Common();
		GameObject go = Make("GameController", "GameController", 0, 0);
		GameController gc = go.AddComponent<GameController>();
		go.AddComponent<Log>();
		Achievements ach = go.AddComponent<Achievements>();
		go.AddComponent<GUIController>();
		gc.timer = go.AddComponent<Timer>();
		gc.audios = Audios(go, 2);
		gc.playType = PlayType.Menu;
		gc.skin = skin;
		gc.foxIcon = Art("foxIcon");
		gc.houndIcon = Art("houndIcon");
		gc.slider = Art(3, "slider");
		gc.pauseButtonTex = Art("pause");
		gc.numberOfLevels = 5;
		gc.difficulty = new int[] { 5, 5, 5, 5, 5 };
		gc.typoBack = Color.black;
		gc.typoFront = Color.white;
		gc.caught = Prefab("Caught", 0, 0, 0, false);
		Caught caught = gc.caught.AddComponent<Caught>();
		caught.caughtTex2 = Art("caught2");
		caught.caughtTex3 = Art("caught3");
		ach.achievements = new Achievement[5];
		// Names run from Level1Achievement to Level5Achievement, matching the indexes that levels
		// 1 to 5 pass.
		for (int i = 0; i < 5; i++) ach.achievements[i] = new Achievement { name = "Level" + (i + 1) + "Achievement" };
	}

	// A level, a tutorial or a bonus chase, built from the level map.
	static void MakeLevel(PlayType type, int achievement) {
		Common();
		GameObject level = Make("Level", null, Finish, 5);
		// A trigger 10 high, centred at y 5, so it covers y 0 to 10; Level ends the run when the
		// player enters it.
		Box(level, 1, 10, 4, true);
		Level l = level.AddComponent<Level>();
		l.playType = type;
		l.achievement = achievement;

		GameObject player = MakePlayer();
		Import();

		GameObject menu = Make("InGameMenu", "InGameMenu", 8, 5);
		menu.AddComponent<Animation>().clip = new AnimationClip { name = "SlideIn", length = 0.5f };

		if (type == PlayType.Normal) {
			// The hound starts at x 2, two units behind the fox at x 4.
			GameObject hound = Make("Hound", "Pursuer", 2, Ground);
			Box(hound, 1, 1, 1, false);
			Child(hound, "HoundBody", 0, 0).AddComponent<MeshRenderer>();
			Pursuer p = hound.AddComponent<Pursuer>();
			p.maxDistance = 20;
			p.audios = Audios(hound, 3);
			p.decoyAnimation = Prefab("DecoyAnimation", 0, 0, 0, false);
			DecoyFade fade = p.decoyAnimation.AddComponent<DecoyFade>();
			fade.duration = 1;
			fade.colorStart = Color.white;
			fade.colorEnd = Color.clear;
		} else if (type == PlayType.Bonus) {
			// The chicken starts four units ahead of the fox, and with maxDistance 6 it escapes
			// once that lead passes 6. Its trigger box lets the fox catch it.
			GameObject chicken = Make("Chicken", "Chicken", 8, Ground);
			Box(chicken, 1, 1, 1, true);
			chicken.AddComponent<MeshRenderer>();
			Chicken c = chicken.AddComponent<Chicken>();
			c.speed = 5.65f;
			c.maxDistance = 6;
			c.audios = Audios(chicken, 2);
		} else {
			Make("Tutorial", null, 0, 0).AddComponent<Tutorial>();
			for (int i = 0; i < 6; i++) {
				GameObject m = Make("Message" + i, null, TutorialX[i], 5);
				Box(m, 0.5f, 6, 4, true);
				// Messages 3 and 5 ask for a slide and the others for a jump, so message 3 reads
				// "Slide under! Press left control."
				bool jump = i != 3 && i != 5;
				m.AddComponent<JumpAndSlideTrigger>().isJumpTrigger = jump;
				TutorialMessage t = m.AddComponent<TutorialMessage>();
				t.messageSequenceNumber = i;
				t.message = TutorialTexts[i] + (jump ? " Press space." : " Press left control.");
				t.posX = 30;
				t.posY = 20;
				t.skin = skin;
			}
		}

		// scene pieces
		GameObject stalactite = Make("Stalactite", null, 27, 6.5f);
		Box(stalactite, 0.4f, 0.4f, 1, true);
		stalactite.AddComponent<Stalagtite>();
		Make("Cloud", null, 12, 9).AddComponent<Cloud>().height = 9;
		GameObject parallax = Make("Background", null, 0, 5);
		ParallaxScrolling scroll = parallax.AddComponent<ParallaxScrolling>();
		// spawner and despawner go with the camera, at the right and left edges of its view
		GameObject cam = GameObject.FindWithTag("MainCamera");
		scroll.spawner = Child(cam, "Spawner", 7.5f, 0).transform;
		scroll.despawner = Child(cam, "Despawner", -7.5f, 0).transform;
		// The hills sit at local x 0, 5 and 10.
		for (int i = 0; i < 3; i++) Child(parallax, "Hills" + i, i * 5, 0).AddComponent<MeshRenderer>();
		GameObject sparkle = Make("Sparkle", null, Finish, 7);
		sparkle.AddComponent<MeshRenderer>();
		sparkle.AddComponent<Sparkle>().SetCentre(new Vector3(Finish, 6, 0), 1);
		GameObject sprites = Make("SpriteManager", null, 0, 0);
		sprites.AddComponent<MeshFilter>();
		sprites.AddComponent<MeshRenderer>();
		LinkedSpriteManager manager = sprites.AddComponent<LinkedSpriteManager>();
		// The fox's shadow is a quad tied to the player's transform, its corners 0.5 to either
		// side and from 0.5 to 0.7 below. mv1 to mv4 are 0 to 3, matching the four-entry arrays
		// below. It flips between two half-width frames, at u 0 and 0.5, four times a second.
		Sprite shadow = new Sprite {
			manager = manager, clientTransform = player.transform, mv1 = 0, mv2 = 1, mv3 = 2, mv4 = 3,
			v1 = new Vector3(-0.5f, -0.5f, 0), v2 = new Vector3(-0.5f, -0.7f, 0), v3 = new Vector3(0.5f, -0.7f, 0), v4 = new Vector3(0.5f, -0.5f, 0),
			frames = new[] { new Vector2(0, 0), new Vector2(0.5f, 0) }, frameSize = new Vector2(0.5f, 1), fps = 4 };
		// The manager's arrays hold exactly one quad, and triIndices splits it into triangles
		// 0-3-1 and 3-2-1.
		manager.vertices = new Vector3[4];
		manager.UVs = new Vector2[4];
		manager.colors = new Color[4];
		manager.normals = new Vector3[4];
		manager.triIndices = new[] { 0, 3, 1, 3, 2, 1 };
		manager.activeBlocks.Add(shadow);
		manager.playingAnimations.Add(shadow);
		manager.vertCountChanged = true;
	}

	static GameObject MakePlayer() {
		// The fox starts at x 4, at the ground height.
		GameObject go = Make("PlayerBody", "Player", 4, Ground);
		go.AddComponent<Rigidbody>();
		go.AddComponent<SphereCollider>().radius = 0.7f;
		GameObject plane = Child(go, "Plane", 0, -0.13f);
		plane.AddComponent<MeshRenderer>().sharedMaterial.mainTexture = Art("foxSheet");
		plane.AddComponent<AnimatedTextureExtendedUV>();
		// The hammer child sits 0.8 above the fox and starts inactive.
		GameObject rock = Child(go, "Hammer", 0, 0.8f);
		rock.AddComponent<MeshRenderer>();
		rock.SetActive(false);

		Player p = go.AddComponent<Player>();
		p.runningSpeedBase = 6;
		p.jumpForce = 0.5f;
		p.raisingGravity = 0.9f;
		// Chained assignment: both gravity values start at 6.
		p.basicGravity = p.gravity = 6;
		p.plane = plane;
		p.rock = rock;
		p.texHelmet = Art("helmet");
		p.dustObj = Prefab("Dust", 0, 0, 0, false);
		p.dustObj.AddComponent<Dust>();
		p.happyFox = Prefab("HappyFox", 0, 0, 0, false);
		p.sadFox = Prefab("SadFox", 0, 0, 0, false);
		p.audios = Audios(go, 10);

		PlayerStateMachine sm = go.AddComponent<PlayerStateMachine>();
		sm.plane = plane;
		sm.states = new State[] { go.AddComponent<Run>(), go.AddComponent<Jump>(), go.AddComponent<Fall>(), go.AddComponent<Slide>(),
			go.AddComponent<Dash>(), go.AddComponent<Climb>(), go.AddComponent<Crouch>() };
		// types must line up with states index by index: states[3] is Slide and gets States.Slide.
		// The loop also leaves all seven disabled.
		States[] types = { States.Run, States.Jump, States.Fall, States.Slide, States.Dash, States.Climb, States.Crouch };
		for (int i = 0; i < 7; i++) { sm.states[i].type = types[i]; sm.states[i].enabled = false; }
		return go;
	}

	// The level importer and its prefabs: ground on layer 10, obstacles on layer 12, as Player's rays look.
	static void Import() {
		LevelImport li = Make("LevelImport", "LevelImporter", 0, 0).AddComponent<LevelImport>();
		li.level = map;
		li.red1 = Prefab("Platform1", 10, 1, 1, false);
		li.red2 = Prefab("Platform2", 10, 1, 1, false);
		li.red3 = Prefab("Platform3", 10, 1, 1, false);
		li.red4 = Prefab("Platform4", 10, 1, 1, false);
		li.red5 = Prefab("Platform5", 10, 1, 1, false);
		li.redLow = Prefab("PlatformLow", 10, 1, 1, false);
		li.block = new[] { Prefab("Block", 12, 1, 1, false) };
		li.block[0].AddComponent<Obstacle>();
		li.blockLow = new[] { Prefab("BlockSlideLong", 12, 1, 0.5f, false) };
		li.blockLow[0].AddComponent<Obstacle>();
		li.moss = new[] { Prefab("Moss", 0, 0, 0, false) };
		li.access = Prefab("AccessBlock", 12, 1, 1, false);
		li.access.AddComponent<Obstacle>().access = true;
		// The Hammer pickup carries Key, which gives the fox the hammer on contact and destroys
		// the pickup; it spins at speed 90.
		li.pickup1 = Prefab("Hammer", 0, 0.6f, 0.6f, true);
		li.pickup1.AddComponent<Key>();
		li.pickup1.AddComponent<Rotate>().speed = 90;
		li.pickup2 = Prefab("Decoy", 0, 0.6f, 0.6f, true);
		li.pickup2.AddComponent<Live>();
		li.pickup3 = Prefab("SpeedBoost", 0, 0.6f, 0.6f, true);
		li.pickup3.AddComponent<SpeedBoost>().speedBoost = 1;
		GameObject bonus = Prefab("BonusItem", 0, 0.6f, 0.6f, true);
		bonus.AddComponent<BonusItem>();
		// All three bonus item slots use the same prefab.
		li.bonusItem = new[] { bonus, bonus, bonus };
		li.jump1x2 = new[] { WithObstacle(Prefab("JumpSmall", 12, 1, 1, false)) };
		li.jump2x2 = new[] { WithObstacle(Prefab("JumpNormal", 12, 2, 2, false)) };
		li.jump2x4 = new[] { WithObstacle(Prefab("JumpTall", 12, 2, 4, false)) };
		li.hide = Prefab("Hide", 0, 0, 0, false);
		li.blockGrass = new[] { Prefab("Grass", 0, 0, 0, false) };
		// Just before the finish trigger at x 62.
		GameObject keyRemover = Make("KeyRemover", null, 58, 5);
		Box(keyRemover, 0.5f, 6, 4, true);
		keyRemover.AddComponent<KeyRemover>();
	}

	// A jump obstacle, with the trigger over it that tells when the fox has cleared it.
	static GameObject WithObstacle(GameObject go) {
		go.AddComponent<Obstacle>();
		// This needs the collider Prefab made, so the prefab must have a width above 0; otherwise
		// box is null here.
		BoxCollider box = go.GetComponent<BoxCollider>();
		// The apex sits one box height up with the same footprint: JumpTall (2 x 4) gets a 2 x 4 x
		// 1 trigger at local y 4.
		GameObject apex = Child(go, "Apex", 0, box.size.y);
		Box(apex, box.size.x, box.size.y, 1, true);
		apex.AddComponent<ObstacleApex>();
		apex.AddComponent<PerfectJump>();
		return go;
	}
}
