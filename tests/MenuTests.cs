/*
 * Checks saving and the menu scenes: progress, prefs and high scores across a restart and a full
 * reset, level select locks, briefing pages, the end screen, config menu settings, and log export
 * and erasure. Buttons are clicked through Shell commands by their drawn labels.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : Game {
	[Fact]
	public void ProgressSurvivesARestartAndFullResetClearsIt() {
		Level(1, true);
		Assert.True(Until(() => FoxS.hasLive)); // the decoy picked up, kept to the finish
		MoveFox(61);
		Host.Frames(5);
		GC.levelProgression = 3;
		GC.tutorialDone = 1;
		GC.ach.achievements[1].completed = true;
		GC.SaveGameProgress();
		GC.highScores = new System.Collections.ArrayList { 12.5f, 20f, 30f, 40f, 50f };
		GC.SaveHighScores(2);

		// Restart reloads scene 0 on the same data folder, so everything saved above is read back.
		Restart();
		Assert.Equal(3, GC.levelProgression);
		Assert.Equal(1, GC.tutorialDone);
		Assert.Equal(1, GC.hasLive);
		Assert.True(GC.ach.achievements[1].completed);
		GC.LoadHighScores(2);
		Assert.Equal(12.5f, (float)GC.highScores[0]);
		// Level 3 has no saved scores, so its first entry is 999.
		GC.LoadHighScores(3);
		Assert.Equal(999f, (float)GC.highScores[0]);
		Level(2);
		Assert.Contains("helmet", Screen);
		Restart();

		GameController old = GC;
		Host.Load(15);
		// The doubled backslash keeps a literal \n inside the label, so Run doesn't split the
		// command there.
		Run("frames 2\nclick Full Game \\nReset\nframes 2");
		// the first commit's CloseMenu reaches for the pause menu's animation, which a menu scene lacks
		Assert.IsType<System.NullReferenceException>(Assert.Single(Host.Errors));
		Host.Errors.Clear();
		Assert.Equal(0, Application.loadedLevel);
		// The full reset destroys the old controller, and its replacement starts from default
		// progress.
		Assert.True(old == null);
		Assert.Equal(1, GC.levelProgression);
		Assert.Equal(0, GC.tutorialDone);
		Assert.False(GC.ach.achievements[1].completed);
	}

	/// <summary>
	/// Scene 7 is level select; 130 frames let it open.
	/// </summary>
	static void LevelSelect() {
		Host.Load(7);
		Host.Frames(130);
	}

	[Fact]
	public void LevelSelectOpensOnlyUnlockedLevels() {
		LevelSelect();
		Assert.Contains("LockedLevel2", Screen);
		Assert.Contains("LockedLevel5", Screen);
		// With progression 1, level 2 is locked and its button stays on scene 7, while level 1's
		// opens the briefing, scene 13, for scene 1.
		Run("click LevelButton2\nframes 70");
		Assert.Equal(7, Application.loadedLevel);

		Run("click LevelButton1\nframes 70");
		Assert.Equal(13, Application.loadedLevel);
		Assert.Equal(1, GC.lastScene);

		GC.levelProgression = 3;
		LevelSelect();
		Assert.DoesNotContain("LockedLevel3", Screen);
		Assert.Contains("LockedLevel4", Screen);
		Run("click LevelButton3\nframes 70");
		Assert.Equal(3, GC.lastScene);

		LevelSelect();
		GC.tutorialProgression = 4;
		// The tutorial button starts the tutorial, scene 6, from message 0.
		Run("click ButtonTutorial\nframes 70");
		Assert.Equal(6, Application.loadedLevel);
		Assert.Equal(0, GC.tutorialProgression);

		LevelSelect();
		Run("click ButtonHome\nframes 70");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void BriefingShowsThePagesOfTheRewardsThenOpensTheLevel() {
		// Only the access and speed rewards are on, so after the goal page come the key and
		// lightning pages, then the ready page.
		GC.lastScene = 2;
		GC.rewAccess = true;
		GC.rewSustenance = false;
		GC.rewSpeed = true;
		GC.rewBreak = false;
		Host.Load(13);
		Host.Frames(62);
		Assert.Contains("outrun the pursuing", Screen);
		Run("click Next");
		Assert.Contains("Get the key", Screen);
		Run("click Next");
		Assert.Contains("lightning", Screen);
		Run("click Next");
		Assert.Contains("Are you ready?", Screen);
		Run("click I am!\nframes 62");
		Assert.Equal(2, Application.loadedLevel);
		Host.Frame();
		Assert.Equal(PlayType.Normal, GC.playType);

		// Chase 9 shows only its chicken page before the ready page.
		GC.lastScene = 9;
		Host.Load(13);
		Host.Frames(62);
		Assert.Contains("Catch that chicken!", Screen);
		Run("click Next\nclick I am!\nframes 62");
		Assert.Equal(9, Application.loadedLevel);
	}

	[Fact]
	public void EndScreenCongratulatesThenShowsCreditsAndGoesHome() {
		GC.levelProgression = 7;
		Host.Load(14);
		Host.Frames(70);
		Assert.Contains("Congratulations!", Screen);
		Assert.Contains("Game Completed!", Screen);
		Host.Frames(125);
		Assert.Contains("Fox Run", Screen);
		// The end screen saves progression 7 to the prefs file in the data folder.
		Assert.Contains("7", File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
		Run("click InfoButtonBack\nframes 62");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void ConfigMenuSetsLevelsDifficultyIdAndRewards() {
		GC.lastScene = 7;
		Host.Load(15);
		Run("frames 2\nclick Levels\nclick Lvl 4");
		Assert.Equal(4, GC.levelProgression);

		GC.difficulty = new[] { 5, 0, 5, 5, 10 };
		Run("click Difficulty");
		Host.Drawn[] minus = Host.Shown.FindAll(d => d.text == "-").ToArray(), plus = Host.Shown.FindAll(d => d.text == "+").ToArray();
		// minus[0] takes 5 to 4 and two pluses take it to 6; minus[1] leaves 0 at 0 and plus[4]
		// leaves 10 at 10.
		Click(minus[0]); Click(plus[0]); Click(plus[0]);
		Click(minus[1]); Click(plus[4]);
		Assert.Equal(new[] { 6, 0, 5, 5, 10 }, GC.difficulty);

		Run("click Enter ID\ntype 42\nframes 1");
		Assert.Equal(42, GC.testerID);

		Host.Frames(30);
		Run("click Sync");
		Assert.InRange(GC.syncTime, Time.time - 0.02f, Time.time);
		Assert.Contains("Sync Registered", Screen);

		// Each reward button shows True and turns its reward off.
		Run("click Access: True\nclick Sustenance: True\nclick Praise: True\nclick Visual: True");
		Assert.False(GC.rewAccess || GC.rewSustenance || GC.rewPraise || GC.rewVisual);
		Run("click Glory: True\nclick Leaderboards: True\nclick Achievements: True");
		Assert.False(GC.rewLeaderboards || GC.rewAchievements);
		Run("click Facility: True\nclick Speed: True\nclick Break Blocks: True");
		Assert.False(GC.rewSpeed || GC.rewBreak);
		GC.tutorialDone = 0;
		Run("click Do Tutorial: True");
		Assert.Equal(1, GC.tutorialDone);

		// Back returns to lastScene, 7.
		Run("click Back\nframes 1");
		Assert.Equal(7, Application.loadedLevel);
	}

	/// <summary>
	/// Clicks one pixel inside the drawn control's rect, then runs a frame.
	/// </summary>
	static void Click(Host.Drawn d) {
		Host.Click(new Vector2(d.rect.x + 1, d.rect.y + 1));
		Host.Frame();
	}

	[Fact]
	public void LogKeepsEventsExportsThemAndErasesThem() {
		// Tester 7 names the file 7FoxRunLog.txt; syncTime two seconds before GetLive makes the
		// entry's third field 2.00, followed by REW: Decoy.
		GC.testerID = 7;
		Level(1);
		GC.syncTime = Time.time - 2;
		FoxS.GetLive();
		Host.Load(7);
		Host.Frame();
		Host.Load(15);
		Run("frames 2\nclick Export\\nLogs");
		Assert.Contains("Log Export Successful", Screen);
		string file = Path.Combine(data, "7FoxRunLog.txt");
		string[] line = File.ReadAllText(file).Trim().Split(' ');
		Assert.Equal(System.DateTime.Now.ToString("dd/MM/yyyy"), line[0]);
		Assert.Equal("2.00", line[2]);
		Assert.Equal("REW: Decoy", line[3] + " " + line[4]);

		Run("click Erase Logs");
		Assert.False(File.Exists(file));
		Assert.Contains("All logs deleted", Screen);
		// A second erase finds no logs.
		Run("click Erase Logs");
		Assert.Contains("No logs to delete", Screen);
	}
}
