using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh at scene 0, with its own data folder, and ends checking that no script threw.
public abstract class Game : IDisposable {
	/// <summary>
	/// Static, so Scenes.Register runs once per test process however many tests construct a Game.
	/// </summary>
	static bool registered;
	protected readonly string data = Directory.CreateTempSubdirectory("foxrun").FullName;

	protected Game() {
		if (!registered) { Scenes.Register(); registered = true; }
		// Cleared so an error handler one test set does not carry into the next.
		Host.OnError = null;
		Restart();
	}

	// The program starts (again) at scene 0 on this test's data folder.
	protected void Restart() {
		Host.Reset();
		// Set after Reset and before Load, so scene 0 already reads and saves in this test's
		// folder.
		Application.persistentDataPath = data;
		Host.Load(0);
		Host.Frame();
	}

	/// <summary>
	/// Any exception a script raised fails the test here, so a test that expects one must clear
	/// Host.Errors first.
	/// </summary>
	public virtual void Dispose() { Assert.Empty(Host.Errors); }

	protected static GameController GC { get { return GameController.Instance; } }
	protected static GameObject Fox { get { return GameObject.FindWithTag("Player"); } }
	protected static Player FoxS { get { return Fox.GetComponent<Player>(); } }
	protected static PlayerStateMachine SM { get { return Fox.GetComponent<PlayerStateMachine>(); } }
	protected static string Screen { get { return string.Join("\n", Host.Shown); } }
	protected static GameObject[] Named(string name) { return Host.objects.Where(o => o.live && o.name == name).ToArray(); }

	protected static string Run(string commands) {
		StringWriter output = new StringWriter();
		foreach (string line in commands.Split('\n')) Shell.Execute(line, output);
		return output.ToString();
	}

	protected static void MoveFox(float x, float y = Scenes.Ground) { Fox.transform.position = new Vector3(x, y, 0); }

	// Level n past its countdown, without its briefing; spawnAll builds the whole map first.
	protected static void Level(int n, bool spawnAll = false) {
		GC.lastScene = n;
		Host.Load(n);
		Host.Frame();
		// With the fox at x 70 for 44 frames the whole map is built, and it is then put back at x
		// 4.
		if (spawnAll) {
			MoveFox(70);
			Host.Frames(44);
			MoveFox(4);
		}
		// 1 + 44 + 140 or 1 + 185 frames, both ending past the countdown.
		Host.Frames(spawnAll ? 140 : 185);
	}

	// Taps Jump as the fox passes each x.
	protected static void JumpAt(params float[] xs) {
		foreach (float x in xs) {
			// Fails the test rather than tapping late if the fox never reaches x.
			Assert.True(Until(() => Fox.transform.position.x >= x));
			Run("tap Jump");
		}
	}

	// Runs frames until the condition holds, at most max.
	protected static bool Until(Func<bool> condition, int max = 1200) {
		for (int i = 0; i < max; i++) {
			if (condition()) return true;
			Host.Frame();
		}
		// Checked once more after the last frame, so the condition gets all max frames to come
		// true.
		return condition();
	}
}
