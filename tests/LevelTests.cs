using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Game {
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
		GC.rewSpeed = GC.rewSustenance = GC.rewAccess = false;
		Level(1, true);
		Assert.Empty(Named("SpeedBoost(Clone)"));
		Assert.Empty(Named("Decoy(Clone)"));
		Assert.Empty(Named("BonusItem(Clone)"));
		Assert.Single(Named("Hammer(Clone)"));

		GC.rewSpeed = GC.rewSustenance = GC.rewAccess = true;
		Level(8, true);
		Assert.Empty(Named("SpeedBoost(Clone)"));
		Assert.Empty(Named("Hammer(Clone)"));
		Assert.Empty(Named("AccessBlock(Clone)"));
		Assert.Single(Named("JumpSmall(Clone)"));
	}

	[Fact]
	public void PickupsGiveTheirRewardsAndTheKeyBreaksTheAccessBlock() {
		Level(1, true);
		Assert.True(Until(() => Fox.transform.position.x > 21));
		Assert.Equal(6.6f, FoxS.runningSpeed, 3);
		Assert.True(FoxS.hasLive);
		Assert.True(FoxS.hasKey);
		Assert.True(FoxS.rock.activeSelf);
		Assert.Equal(1, FoxS.bonusItem);
		Assert.Contains("Bonus item!", Screen);
		Assert.True(Until(() => Fox.transform.position.x > 55));
		Assert.Empty(Named("AccessBlock(Clone)"));
		Assert.True(Until(() => Fox.transform.position.x > 59));
		Assert.False(FoxS.hasKey);
	}

	[Fact]
	public void ObstaclesMakeTheFoxClimbAndTheApexRecordsThem() {
		Level(1, true);
		Assert.True(Until(() => SM.currState == States.Climb));
		Assert.InRange(Fox.transform.position.x, 22.5f, 23.5f);
		Assert.True(Until(() => SM.currState == States.Run && Fox.transform.position.y > 5));
		Assert.True(Until(() => FoxS.lastObstacle != null));
		Assert.Equal("JumpSmall(Clone)", FoxS.lastObstacle.name);
		Assert.True(FoxS.lastObstacle.GetComponentInChildren<PerfectJump>().touched);
	}

	[Fact]
	public void FinishRaisesProgressionSavesItAndUnlocksTheAchievement() {
		Level(1, true);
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
	public void StalactiteLosesTheAchievement() {
		Level(2, true);
		MoveFox(27, 6.5f);
		Host.Frame();
		Assert.False(GameObject.Find("Level").GetComponent<Level>().levelAchievementOk);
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
		Run("tap S");
		Assert.Equal(1, FoxS.bonusItem);
		Host.Frames(65);
		Assert.Equal(4, GC.levelProgression);
		Assert.Equal(4, PlayerPrefs.GetInt("levelProgression", 0));
		Assert.Equal(13, Application.loadedLevel);
		Assert.Equal(10, GC.lastScene);
	}

	[Fact]
	public void CaughtChickenEndsTheChaseHappily() {
		Level(8);
		Assert.True(Until(() => Named("HappyFox(Clone)").Length == 1, 400));
		Host.Frames(65);
		Assert.Equal(7, Application.loadedLevel);
	}

	[Fact]
	public void ChickenTooFarAheadEscapes() {
		Level(9);
		GameObject.FindWithTag("Chicken").transform.position = new Vector3(16, Scenes.Ground, 0);
		Host.Frames(2);
		Assert.Single(Named("SadFox(Clone)"));
		Assert.True(GameObject.FindWithTag("Chicken").GetComponent<Chicken>().audios[1].isPlaying);
		Host.Frames(65);
		Assert.Equal(7, Application.loadedLevel);
	}

	[Fact]
	public void HudShowsCountdownProgressTimerAndDecoy() {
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
		Level(1, true);
		GameObject hammer = Named("Hammer(Clone)")[0], cloud = GameObject.Find("Cloud"), sparkle = GameObject.Find("Sparkle");
		Vector3 spark = sparkle.transform.position;
		cloud.transform.position = new Vector3(3, 0, 0);
		Transform hills = GameObject.Find("Hills0").transform;
		Fox.GetComponent<Player>().PlayDustAnimation();
		Host.Frame();
		Assert.NotEqual(Quaternion.identity.w, hammer.transform.rotation.w);
		Assert.Equal(9, cloud.transform.position.y);
		Assert.NotEqual(spark, sparkle.transform.position);
		Assert.Equal(1, Vector3.Distance(sparkle.transform.position, new Vector3(Scenes.Finish, 6, 0)), 3);
		Renderer dust = Named("Dust(Clone)")[0].renderer;
		Assert.True(dust.enabled);
		Host.Frames(40);
		Assert.False(dust.enabled);
		Assert.Equal(30, hills.localPosition.x);
		Mesh mesh = GameObject.Find("SpriteManager").GetComponent<MeshFilter>().mesh;
		Assert.Equal(Fox.transform.position + new Vector3(-0.5f, -0.5f, 0), mesh.vertices[0]);
		Assert.Equal(0.5f, mesh.uv[0].x);
		Material sheet = FoxS.plane.renderer.material;
		Assert.Equal(new Vector2(1 / 16f, 1 / 8f), sheet.mainTextureScale);
		float frame = sheet.mainTextureOffset.x;
		Host.Frames(3);
		Assert.NotEqual(frame, sheet.mainTextureOffset.x);
		Assert.Equal(1 - 1 / 8f, sheet.mainTextureOffset.y);
	}
}
