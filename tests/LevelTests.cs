/*
 * Checks the level scenes: spawning ahead of the camera, what the rewards and play type let spawn,
 * and what pickups, jumps, the finish, the stalactite, the chase and the HUD do. Game.Level sets
 * GC.lastScene first so Level.Start skips the briefing, and pieces are found by their clone names.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Game {
	/// <summary>
	/// The single live clone of the prefab; Assert.Single fails on none or on several.
	/// </summary>
	static Vector3 At(string name) { return Assert.Single(Named(name + "(Clone)")).transform.position; }

	[Fact]
	public void MapBuildsTwentyColumnsThenOneMoreEachUnitTheCameraPasses() {
		GC.lastScene = 1;
		Host.Load(1);
		Host.Frame();
		Assert.Equal(22, Enumerable.Range(1, 5).Sum(i => Named("Platform" + i + "(Clone)").Length) + Named("PlatformLow(Clone)").Length);
		Assert.Equal(new Vector3(0, 2.2f, 1), Named("PlatformLow(Clone)")[0].transform.position);
		Assert.Empty(Named("BonusItem(Clone)"));
		Host.Frames(185);
		// The bonus item at x 20 is spawned once the camera reaches x 10, while the small jump at
		// 24 is not spawned yet.
		Until(() => Camera.main.transform.position.x >= 10);
		Assert.Single(Named("BonusItem(Clone)"));
		Assert.Empty(Named("JumpSmall(Clone)"));
	}

	[Fact]
	public void EachPixelKindBecomesItsPrefab() {
		Level(1, true);
		Assert.Equal(new Vector3(10, 4, 0), At("SpeedBoost"));
		Assert.Equal(new Vector3(13, 4, 0), At("Decoy"));
		Assert.Equal(new Vector3(16, 4, 0), At("Hammer"));
		Assert.Equal(new Vector3(20, 4, 0), At("BonusItem"));
		Assert.Equal(new Vector3(24, 4.5f, 0), At("JumpSmall"));
		Assert.Equal(new Vector3(29.5f, 4.5f, 0), At("JumpNormal"));
		Assert.Equal(new Vector3(35.5f, 5.5f, 0), At("JumpTall"));
		Assert.Equal(new Vector3(54, 4, 0), At("AccessBlock"));
		GameObject[] lows = Named("BlockSlideLong(Clone)");
		// Only some pieces of a kind carry an Obstacle: the low block at 40 and the blocks at 44
		// and 45 do, those at 51 and 49 don't.
		Assert.Equal(new[] { 40f, 51f }, lows.Select(o => o.transform.position.x));
		Assert.All(lows, o => Assert.Equal(4.68f, o.transform.position.y, 3));
		Assert.NotNull(lows[0].GetComponent<Obstacle>());
		Assert.Null(lows[1].GetComponent<Obstacle>());
		GameObject[] blocks = Named("Block(Clone)");
		Assert.Equal(new[] { 44f, 45f, 49f }, blocks.Select(o => o.transform.position.x));
		Assert.Equal(new[] { true, true, false }, blocks.Select(o => o.GetComponent<Obstacle>() != null));
		Assert.Contains(Named("Hide(Clone)"), o => o.transform.position == new Vector3(44.5f, 4, 0));
		Assert.Equal(new[] { 24f, 29, 30, 35, 36, 44, 45, 49 }, Named("Grass(Clone)").Select(o => o.transform.position.x));
		Assert.Equal(2 + 2 + 4 + 2, Named("Moss(Clone)").Length);
	}

	[Fact]
	public void RewardsAndPlayTypeDecideWhatIsSpawned() {
		// With every reward off there is no speed boost, decoy or bonus item, yet the hammer still
		// appears.
		GC.rewSpeed = GC.rewSustenance = GC.rewAccess = false;
		Level(1, true);
		Assert.Empty(Named("SpeedBoost(Clone)"));
		Assert.Empty(Named("Decoy(Clone)"));
		Assert.Empty(Named("BonusItem(Clone)"));
		Assert.Single(Named("Hammer(Clone)"));

		GC.rewSpeed = GC.rewSustenance = GC.rewAccess = true;
		// Level 8 is level 1's chase (1 + 7): even with the rewards on it has no speed boost,
		// hammer or access block.
		Level(8, true);
		Assert.Empty(Named("SpeedBoost(Clone)"));
		Assert.Empty(Named("Hammer(Clone)"));
		Assert.Empty(Named("AccessBlock(Clone)"));
		Assert.Single(Named("JumpSmall(Clone)"));
	}

	[Fact]
	public void PickupsGiveTheirRewardsAndTheKeyBreaksTheAccessBlock() {
		Level(1, true);
		// By x 21 the fox has run through the speed boost, decoy, hammer and bonus item at 10, 13,
		// 16 and 20.
		Assert.True(Until(() => Fox.transform.position.x > 21));
		Assert.Equal(6.6f, FoxS.runningSpeed, 3);
		Assert.True(FoxS.hasLive);
		Assert.True(FoxS.hasKey);
		Assert.True(FoxS.rock.activeSelf);
		Assert.Equal(1, FoxS.bonusItem);
		Assert.Contains("Bonus item!", Screen);
		Assert.True(Until(() => Fox.transform.position.x > 55));
		// The key breaks the access block at x 54 and is used up by x 59.
		Assert.Empty(Named("AccessBlock(Clone)"));
		Assert.True(Until(() => Fox.transform.position.x > 59));
		Assert.False(FoxS.hasKey);
	}

	[Fact]
	public void JumpsClearObstaclesLateOnesClimbAndTheApexRecordsThem() {
		Level(1, true);
		JumpAt(22);
		Assert.True(Until(() => SM.currState == States.Climb || Fox.transform.position.x > 26));
		Assert.NotEqual(States.Climb, SM.currState);
		Assert.Equal("JumpSmall(Clone)", FoxS.lastObstacle.name);

		// A jump at 27.7 is late for the normal jump at 29.5: the fox climbs its side, then on top
		// the obstacle is recorded and its PerfectJump touched.
		JumpAt(27.7f);
		Assert.True(Until(() => SM.currState == States.Climb));
		Assert.InRange(Fox.transform.position.x, 27.5f, 28.5f);
		Assert.True(Until(() => SM.currState == States.Run && Fox.transform.position.y > 5.5f));
		Assert.True(Until(() => FoxS.lastObstacle.name == "JumpNormal(Clone)"));
		Assert.True(FoxS.lastObstacle.GetComponentInChildren<PerfectJump>().touched);
	}

	[Fact]
	public void FinishRaisesProgressionSavesItAndUnlocksTheAchievement() {
		Level(1, true);
		// x 61 is past the finish trigger: achievement 0 unlocks, progression 1 becomes 2 and is
		// saved, and level select, scene 7, follows.
		MoveFox(61);
		Host.Frames(5);
		Assert.Contains(Named("HappyFox(Clone)"), o => true);
		Assert.Equal(2, GC.levelProgression);
		Assert.Equal(2, PlayerPrefs.GetInt("levelProgression", 0));
		Assert.True(GC.ach.achievements[0].completed);
		Assert.Contains("Level1Achievement", Screen);
		Host.Frames(60);
		Assert.Equal(7, Application.loadedLevel);

		Level(1, true);
		MoveFox(27, 6.5f);
		Host.Frame();
		MoveFox(61);
		Host.Frames(65);
		Assert.Equal(2, GC.levelProgression);
		Assert.Equal(7, Application.loadedLevel);
	}

	[Fact]
	public void StalactiteLosesTheAchievementToAJumpNotToARunUnderIt() {
		// Running under level 2's stalactite keeps levelAchievementOk; a jump at 26.8 clears the
		// flag, so the finish leaves achievement 1 locked.
		Level(2, true);
		Assert.True(Until(() => Fox.transform.position.x > 28));
		Assert.True(GameObject.Find("Level").GetComponent<Level>().levelAchievementOk);

		Level(2, true);
		JumpAt(26.8f);
		Assert.True(Until(() => !GameObject.Find("Level").GetComponent<Level>().levelAchievementOk, 20));
		MoveFox(61);
		Host.Frames(5);
		Assert.False(GC.ach.achievements[1].completed);
	}

	[Fact]
	public void LastLevelLeadsToTheEndScreenAndABonusItemToTheChase() {
		GC.levelProgression = 5;
		Level(5, true);
		MoveFox(61);
		Host.Frames(65);
		Assert.Equal(7, GC.levelProgression);
		Assert.Equal(14, Application.loadedLevel);

		GC.levelProgression = 3;
		Level(3);
		// Holding a bonus item, Level.EndLevel takes its bonus branch: progression 3 equals the
		// loaded level, so it becomes 4 and is saved, and the chase 3 + 7 = 10 opens through the
		// briefing, scene 13.
		Run("tap S");
		Assert.Equal(1, FoxS.bonusItem);
		Host.Frames(65);
		Assert.Equal(4, GC.levelProgression);
		Assert.Equal(4, PlayerPrefs.GetInt("levelProgression", 0));
		Assert.Equal(13, Application.loadedLevel);
		Assert.Equal(10, GC.lastScene);
	}

	[Fact]
	public void ChickenIsCaughtByARunThatClearsTheObstacles() {
		// Level 1's chase: jumps at these x clear each obstacle, so the fox catches the chicken
		// short of the finish.
		Level(8);
		JumpAt(21.6f, 26.6f, 32.6f, 41.6f);
		Assert.True(Until(() => Named("HappyFox(Clone)").Length == 1));
		Assert.True(Fox.transform.position.x < Scenes.Finish - 5); // caught, not at the finish
		Assert.Empty(Named("SadFox(Clone)"));
		Host.Frames(65);
		Assert.Equal(7, Application.loadedLevel);
	}

	[Fact]
	public void ChickenEscapesARunThatClimbsTheObstacles() {
		// Without input the fox climbs each obstacle and the chicken gets more than 6 units ahead.
		Level(9);
		Assert.True(Until(() => Named("SadFox(Clone)").Length == 1));
		Assert.Empty(Named("HappyFox(Clone)"));
		Assert.True(GameObject.FindWithTag("Chicken").transform.position.x - Fox.transform.position.x > 6);
		Assert.True(GameObject.FindWithTag("Chicken").GetComponent<Chicken>().audios[1].isPlaying);
		Host.Frames(65);
		Assert.Equal(7, Application.loadedLevel);
	}

	[Fact]
	public void HudShowsCountdownProgressTimerAndDecoy() {
		// The countdown shows 3 after ten frames; later the slider, icons and timer label appear,
		// and the helmet only while the fox has the decoy.
		GC.lastScene = 1;
		Host.Load(1);
		Host.Frames(10);
		Assert.Contains("\"3\" CountDown", Screen);
		Host.Frames(240);
		Assert.Contains("\"slider1\"", Screen);
		Assert.Contains("\"foxIcon\"", Screen);
		Assert.Contains("\"houndIcon\"", Screen);
		Assert.Contains("\"1.2\" label", Screen);
		Assert.DoesNotContain("helmet", Screen);
		FoxS.hasLive = true;
		Host.Frame();
		Assert.Contains("helmet", Screen);
	}

	[Fact]
	public void ScenePiecesMove() {
		// The hammer spins, the cloud placed at x 3 is set to height 9, and the sparkle circles 1
		// unit from (Finish, 6).
		Level(1);
		GameObject hammer = Named("Hammer(Clone)")[0], cloud = GameObject.Find("Cloud"), sparkle = GameObject.Find("Sparkle");
		Vector3 spark = sparkle.transform.position;
		cloud.transform.position = new Vector3(3, 0, 0);
		Host.Frame();
		Assert.NotEqual(Quaternion.identity.w, hammer.transform.rotation.w);
		Assert.Equal(9, cloud.transform.position.y);
		Assert.NotEqual(spark, sparkle.transform.position);
		Assert.Equal(1, Vector3.Distance(sparkle.transform.position, new Vector3(Scenes.Finish, 6, 0)), 3);
		Mesh mesh = GameObject.Find("SpriteManager").GetComponent<MeshFilter>().mesh;
		Assert.Equal(Fox.transform.position + new Vector3(-0.5f, -0.5f, 0), mesh.vertices[0]);
		Assert.Equal(0.5f, mesh.uv[0].x);
		Material sheet = FoxS.plane.renderer.material;
		// A 16 by 8 sheet; offset y 1 - (0 + 1) / 8 is AnimatedTextureExtendedUV's top row,
		// startingAnimationPos 0, while x steps through the frames.
		Assert.Equal(new Vector2(1 / 16f, 1 / 8f), sheet.mainTextureScale);
		float frame = sheet.mainTextureOffset.x;
		Host.Frames(3);
		Assert.NotEqual(frame, sheet.mainTextureOffset.x);
		Assert.Equal(1 - 1 / 8f, sheet.mainTextureOffset.y);

		// the dust rises where the fox lands
		Renderer dust = Named("Dust(Clone)")[0].renderer;
		// The dust stays hidden through the jump, shows once the fox lands and runs, and is hidden
		// again 40 frames later.
		Run("tap Jump");
		Assert.False(dust.enabled);
		Assert.True(Until(() => dust.enabled, 40));
		Assert.Equal(States.Run, SM.currState);
		Host.Frames(40);
		Assert.False(dust.enabled);

		// the hills wrap ahead of the camera to the level's end
		Renderer[] hills = Enumerable.Range(0, 3).Select(i => GameObject.Find("Hills" + i).renderer).ToArray();
		Assert.True(Until(() => !hills.Any(h => h.isVisible) || Fox.transform.position.x > 58));
		Assert.True(Fox.transform.position.x > 58);
	}
}
