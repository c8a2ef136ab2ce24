/*
 * Checks the fox's run and its pursuers: keys and touches, the jump, slide, dash, crouch, fall and
 * climb states, the hound's start, speed and bite, the decoy, the tutorial's messages and the
 * pause menu. Radius reads the fox's sphere collider, 0.1 when shrunk and 0.7 otherwise.
 */
using UnityEngine;
using Xunit;

public class RunTests : Game {
	static float Radius { get { return Fox.GetComponent<SphereCollider>().radius; } }
	static GameObject Hound { get { return GameObject.FindWithTag("Pursuer"); } }

	/// <summary>
	/// Sets the hound this far behind the fox at its height, then runs a frame so the hound reacts.
	/// </summary>
	static void HoundBehind(float distance) {
		Hound.transform.position = Fox.transform.position - new Vector3(distance, 0, 0);
		Host.Frame();
	}

	[Fact]
	public void FoxRunsAfterTheCountdownAndKeysAndTouchesDriveIt() {
		GC.lastScene = 1;
		Host.Load(1);
		// After 170 frames the countdown still holds the fox at x 4.
		Host.Frames(170);
		Assert.Equal(4, Fox.transform.position.x);
		Host.Frames(20);
		Assert.True(Fox.transform.position.x > 4.5f);
		Assert.Equal(States.Run, SM.currState);
		// Running shows the sheet's top row: 1 - (0 + 1) / 8.
		Assert.Equal(1 - 1 / 8f, FoxS.plane.renderer.material.mainTextureOffset.y);

		Run("tap Jump");
		Assert.Equal(States.Jump, SM.currState);
		Assert.True(Fox.transform.position.y > Scenes.Ground);
		Assert.True(Until(() => SM.currState == States.Run, 60));

		Run("press Slide\nframes 2");
		Assert.Equal(States.Slide, SM.currState);
		Assert.Equal(0.1f, Radius);
		// Sliding shows the second row: 1 - (1 + 1) / 8.
		Assert.Equal(1 - 2 / 8f, FoxS.plane.renderer.material.mainTextureOffset.y);
		Run("release Slide\nframes 1");
		Assert.Equal(States.Run, SM.currState);
		Assert.Equal(0.7f, Radius);

		// A touch on the right, x 900, jumps; one on the left, x 10, slides while held.
		Run("touch 900 300");
		Assert.Equal(States.Jump, SM.currState);
		Assert.True(Until(() => SM.currState == States.Run, 60));
		Host.Touch(new Vector2(10, 300), TouchPhase.Began);
		Host.Frame();
		Assert.Equal(States.Slide, SM.currState);
		Host.Touch(new Vector2(10, 300), TouchPhase.Ended);
		Host.Frame();
		Assert.Equal(States.Run, SM.currState);

		// Paused, the fox doesn't move.
		GC.PauseGame();
		float x = Fox.transform.position.x;
		Host.Frames(10);
		Assert.Equal(x, Fox.transform.position.x);
	}

	[Fact]
	public void StateMachineDashesCrouchesFallsAndTimesOut() {
		Level(1, true);
		// Slide pressed in the air makes a dash: Dash zeroes vertical movement, so y holds for 30
		// frames, then within 35 more the dash ends in a fall with the normal collider.
		Run("press Jump\nframes 1\nrelease Jump\npress Slide\nframes 1");
		Assert.Equal(States.Dash, SM.currState);
		Assert.Equal(0.1f, Radius);
		float y = Fox.transform.position.y;
		Host.Frames(30);
		Assert.Equal(y, Fox.transform.position.y);
		Assert.True(Until(() => SM.currState != States.Dash, 35));
		Assert.Equal(States.Fall, SM.currState);
		Assert.Equal(0.7f, Radius);
		Assert.True(Until(() => SM.currState == States.Run, 60));
		Run("release Slide\nframes 1\npress Slide\nframes 2");
		Assert.Equal(States.Slide, SM.currState);
		// A held slide times out back to running within 60 frames.
		Host.Frames(60);
		Assert.Equal(States.Run, SM.currState);
		Run("release Slide");

		// Just before the low block at 40 the fox crouches under it and runs out beyond.
		MoveFox(39);
		Assert.True(Until(() => SM.currState == States.Crouch, 30));
		Assert.Equal(0.1f, Radius);
		Assert.True(Until(() => SM.currState == States.Run, 30));
		Assert.True(Fox.transform.position.x > 40.5f);

		// Placed in the air at x 47, the fox falls, and Fall's ground ray lands it between y 4 and
		// 4.4.
		MoveFox(47, 6);
		Host.Frame();
		Assert.Equal(States.Fall, SM.currState);
		Assert.True(Until(() => SM.currState == States.Run, 60));
		Assert.InRange(Fox.transform.position.y, 4, 4.4f);
	}

	[Fact]
	public void HoundStartsAfterTheCountdownWithItsLevelsDifficulty() {
		// difficulty holds one value per level: level 2 reads index 1, so the hound gets 2, and it
		// waits at x 2 through the countdown.
		GC.difficulty = new[] { 5, 2, 5, 5, 5 };
		GC.lastScene = 2;
		Host.Load(2);
		Host.Frames(170);
		Assert.Equal(2, Hound.transform.position.x);
		Assert.Equal(2, Hound.GetComponent<Pursuer>().difficulty);
		Hound.transform.position = new Vector3(2, 0, 0);
		// As if the fox's record had wrapped: slot 0 is ahead of the hound, the slot before it is at the hound.
		FoxS.playerPositions[0] = Fox.transform.position;
		FoxS.playerPositions[999] = new Vector3(2, 5, 0);
		// The hound follows the fox's recorded positions, rising to the y 5 stored in slot 999.
		Assert.True(Until(() => Hound.transform.position.y != 0, 30));
		Assert.Equal(5, Hound.transform.position.y);
		Host.Frames(30);
		Assert.True(Hound.transform.position.x > 2.5f);
		Assert.Equal(Scenes.Ground, Hound.transform.position.y, 2);
	}

	[Fact]
	public void HoundRubberBandsByDistanceAndDifficulty() {
		Level(1);
		Pursuer p = Hound.GetComponent<Pursuer>();
		HoundBehind(1.5f);
		// Expected speeds worked out: 1.5 behind, 6 / (11 - 5) = 1; 2.8 behind, 6 × 0.995 = 5.97;
		// 5 behind, 6 × (0.95 + 5 × 0.0045) = 5.835; at 22 behind the hound is pulled to 20.
		Assert.Equal(6f / (11 - 5), p.speed, 3);
		HoundBehind(2.8f);
		Assert.Equal(6 * 0.995f, p.speed, 3);
		HoundBehind(5);
		Assert.Equal(6 * (0.95f + 5 * 0.0045f), p.speed, 3);
		HoundBehind(22);
		Assert.Equal(20, Fox.transform.position.x - Hound.transform.position.x, 1);
	}

	[Fact]
	public void BiteEndsInGameOverAndARestart() {
		Level(1);
		GameObject fox = Fox;
		HoundBehind(1);
		// A bite at 1 unit ends the run: GAME OVER, the caught animation in place of the fox, and
		// a Game Over log entry.
		Assert.Contains("GAME OVER", Screen);
		Renderer caught = Assert.Single(Named("Caught(Clone)")).renderer;
		Assert.False(fox.GetComponentInChildren<MeshRenderer>().enabled);
		Assert.Contains("Game Over", System.IO.File.ReadAllText(GC.GetComponent<Log>().SaveLog()));
		Host.Frames(62);
		Assert.Equal("caught3", caught.material.mainTexture.name);
		// After the caught frames, level 1 reloads with a new fox.
		Host.Frames(70);
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(fox == null);
		Assert.NotNull(Fox);
	}

	[Fact]
	public void DecoySavesTheFoxWithAKnockBack() {
		GC.rewSpeed = false; // the fox no faster than the hound
		Level(1, true);
		Assert.True(Until(() => FoxS.hasLive && SM.currState == States.Run && Fox.transform.position.y > 5)); // on the first obstacle
		// With the decoy, a bite spends it and saves 0, knocks the hound back for over 2.9 and
		// plays the decoy animation moving left, without ending the level.
		HoundBehind(1);
		Assert.DoesNotContain("GAME OVER", Screen);
		Assert.Contains("Decoy used!", Screen);
		Assert.False(FoxS.hasLive);
		Assert.Equal(0, GC.hasLive);
		Pursuer p = Hound.GetComponent<Pursuer>();
		Assert.True(p.knocked > 2.9f);
		GameObject decoy = Assert.Single(Named("DecoyAnimation(Clone)"));
		float x = decoy.transform.position.x;
		Host.Frames(10);
		Assert.True(decoy.transform.position.x < x);
		Assert.Equal(1, Application.loadedLevel);

		// then it rubber-bands: it leaves the height where it bit and closes in while the fox climbs
		Assert.True(Until(() => p.knocked <= 0));
		Assert.True(Until(() => Hound.transform.position.y < 5));
		Assert.True(Until(() => SM.currState == States.Climb));
		float behind = Fox.transform.position.x - Hound.transform.position.x;
		Assert.True(Until(() => SM.currState != States.Climb));
		Assert.True(Fox.transform.position.x - Hound.transform.position.x < behind - 0.5f);
	}

	[Fact]
	public void TutorialWaitsForTheRightAnswerToEachMessageThenSavesItsEnd() {
		// Each of the six messages stops time; a wrong tap doesn't resume it, while holding the
		// right key, Space for blue and LeftControl for the others, acts, and releasing it resumes
		// and advances progression.
		Host.Load(6);
		Host.Frames(185);
		for (int i = 0; i < 6; i++) {
			// each answer takes the fox over or under its obstacle: no climb before the next message
			Assert.True(Until(() => Time.timeScale == 0 || SM.currState == States.Climb));
			Assert.Equal(0, Time.timeScale);
			Assert.Contains(SM.currState, new[] { States.Run, States.Slide }); // on the ground
			Assert.Contains(Scenes.TutorialTexts[i], Screen);
			Assert.Contains("\"tint\"", Screen);
			bool blue = i != 3 && i != 5;
			Run(blue ? "tap Slide" : "tap Jump");
			Assert.Equal(0, Time.timeScale);
			KeyCode answer = blue ? KeyCode.Space : KeyCode.LeftControl;
			Host.Press(answer);
			Host.Frame();
			Assert.Equal(blue ? States.Jump : States.Slide, SM.currState);
			Host.Release(answer);
			Host.Frame();
			Assert.Equal(1, Time.timeScale);
			Assert.Equal(i + 1, GC.tutorialProgression);
			Assert.DoesNotContain("\"tint\"", Screen);
		}
		// After the last message the fox climbs the access block, and the tutorial saves
		// tutorialDone before level select.
		Assert.True(Until(() => SM.currState == States.Climb));
		Assert.True(Fox.transform.position.x > 53); // the access block, past the last slide's low block
		Assert.True(Until(() => Application.loadedLevel == 7));
		Assert.Equal(1, PlayerPrefs.GetInt("tutorialDone", 0));
	}

	[Fact]
	public void TutorialMessagesActAloneOnceAnsweredAndTheTutorialRestartsUntilAllAre() {
		Host.Load(6);
		Host.Frames(2);
		// Progression 2 marks two messages answered: the fox jumps by itself near x 22, unpaused,
		// and a finish with messages unanswered restarts the tutorial with tutorialDone still 0.
		GC.tutorialProgression = 2;
		Host.Frames(183);
		Assert.True(Until(() => SM.currState == States.Jump));
		Assert.Equal(1, Time.timeScale);
		Assert.InRange(Fox.transform.position.x, 21.5f, 23);
		Assert.Equal(2, GC.tutorialProgression);
		MoveFox(61);
		Host.Frames(70);
		Assert.Equal(6, Application.loadedLevel);
		Assert.Equal(0, GC.tutorialDone);
	}

	[Fact]
	public void PauseMenuResumesRestartsOrExits() {
		Level(1);
		Run("click PauseButton\nframes 40");
		Assert.Contains("RestartButton", Screen);
		Assert.Equal(0, Time.timeScale);
		float x = Fox.transform.position.x;
		// A click away from the menu buttons resumes the run.
		Run("click 10 600\nframes 40");
		Assert.Equal(1, Time.timeScale);
		Assert.True(Fox.transform.position.x > x);

		GameObject fox = Fox;
		Run("click PauseButton\nframes 40\nclick RestartButton\nframes 70");
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(fox == null);

		Level(1);
		Run("click PauseButton\nframes 40\nclick ExitButton\nframes 70");
		Assert.Equal(7, Application.loadedLevel);
	}
}
