// One short test a job of the race, through the example's game scene.
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Both are read again on every access instead of being cached, so each test sees the rider and
	/// level of the scene that Play.Game loaded last.
	/// </summary>
	static Player rider { get { return Player.instance; } }
	static Level level { get { return Level.instance; } }

	/// <summary>
	/// Loads level 0 without starting the race. Right away the level shows "Level 1" and 5, with 16
	/// islands, 100 delimiters and no fog. After 140 frames it shows 3, and the z offset of camera
	/// minus rider has grown. After 112 more frames, 252 in all, the race has started and its start
	/// sound plays.
	/// </summary>
	[Fact]
	public void LevelStartSetsTheLevelUpCountsDownAndStartsTheRace()
	{
		Play.Start("splash");
		// The preference is set after the splash but before the game loads, so the level reads
		// 0.25 as its music volume.
		PlayerPrefs.SetFloat("musicVolume", 0.25f);
		Play.Game(0, race: false);
		Assert.Equal(Level.GameStatus.LevelStarted, level.gameStatus);
		Assert.True(Play.Shows("Level 1") && Play.Shows("5"));
		Assert.Equal(0.25f, level.musicSource.volume);
		Assert.True(level.ambientSource.isPlaying);
		Assert.Equal(16, Play.All<Island>().Length);
		Assert.Equal(100, Play.All<Delimiter>().Length);
		Assert.False(RenderSettings.fog);
		float cameraDistance = PlayerCamera.instance.transform.position.z - rider.transform.position.z;
		Host.Frames(140);
		Assert.True(PlayerCamera.instance.transform.position.z - rider.transform.position.z > cameraDistance);
		Assert.True(Play.Shows("3"));
		Host.Frames(112);
		Assert.Equal(Level.GameStatus.RaceStarted, level.gameStatus);
		Assert.True(level.sfxGo.isPlaying);
	}

	/// <summary>
	/// Choices 40 to 42 become bonus levels 1 to 3 on courses 49, 74 and 99, with fog on and
	/// timeScale at 1 + course / 200. For course 49 that is 1.245, so each frame lasts 0.02 × 1.245
	/// = 0.0249 s.
	/// </summary>
	[Theory]
	[InlineData(40, 1, 49)]
	[InlineData(41, 2, 74)]
	[InlineData(42, 3, 99)]
	public void BonusLevelsMapToTheirCourseWithFogAndSpeed(int chosen, int bonus, int course)
	{
		Play.Start("splash");
		Play.Game(chosen, race: false);
		Assert.Equal(course, Level.levelNumber);
		Assert.True(Play.Shows("Bonus level " + bonus));
		Assert.True(RenderSettings.fog);
		Assert.Equal(1 + course / 200f, Time.timeScale, 4);
	}

	/// <summary>
	/// Riding to the middle of section 1 must leave exactly sections 1 and 2 loaded. By then no
	/// finish line is tagged yet, but Play.ToFinish still returns an object and the egg total has
	/// passed 10.
	/// </summary>
	[Fact]
	public void CourseIsLaidAheadDroppedBehindAndEndsWithTheFinishLine()
	{
		Play.Start("splash");
		Play.Game(0);
		Assert.Equal(2, Play.All<LevelSection>().Length);
		Assert.Equal(level.eggTotalCount, Play.All<Egg>().Length);
		Assert.True(Play.Tagged("trunk").Length + Play.Tagged("octopus").Length > 0);
		LevelSection first = Play.All<LevelSection>().Single(s => s.id == 1);
		Play.Ride(new Vector3(20, 0, (first.start.z + first.end.z) / 2), 26);
		Assert.Equal(new[] { 1, 2 }, Play.All<LevelSection>().Select(s => s.id).OrderBy(i => i));
		Assert.Empty(Play.Tagged("Finish"));
		Assert.NotNull(Play.ToFinish());
		Assert.True(level.eggTotalCount > 10);
	}

	/// <summary>
	/// Holding right for 40 frames carries the rider past x 0.5, still on the water with its foam
	/// on. Then 5 frames of jump lift it above 0.3, with the camera behind it in z.
	/// </summary>
	[Fact]
	public void RiderDrivesSteersJumpsAndIsFollowedByTheCamera()
	{
		Play.Start("splash");
		Play.Game(0);
		Host.Hold(KeyCode.RightArrow);
		Host.Frames(40);
		Host.Release(KeyCode.RightArrow);
		Assert.True(rider.transform.position.x > 0.5f);
		Assert.Equal(Player.PlayerStatus.InWater, rider.status);
		Assert.True(rider.turtleFoam.active);
		Assert.True(rider.transform.position.z > -9);
		Host.Hold(KeyCode.Space);
		Host.Frames(5);
		Host.Release(KeyCode.Space);
		Assert.True(rider.transform.position.y > 0.3f);
		Assert.Equal(Player.PlayerStatus.InAir, rider.status);
		Assert.True(PlayerCamera.instance.transform.position.z < rider.transform.position.z);
	}

	/// <summary>
	/// In touch mode, touching one unit inside the drawn Left button for 40 frames steers past x
	/// -0.5, and Jump starts a jump. With accelControl 1 the Left button is gone, a tilt of -0.5 in
	/// y steers right and a tilt of -1 in z jumps.
	/// </summary>
	[Fact]
	public void PhoneTouchButtonsAndTiltSteerAndJump()
	{
		Play.Start("splash", RuntimePlatform.Android);
		PlayerPrefs.SetInt("accelControl", 0);
		Play.Game(0, RuntimePlatform.Android);
		Rect left = Play.Drawn("Left").Single().rect;
		Host.Touch(left.x + 1, left.y + 1);
		Host.Frames(40);
		Host.Lift();
		Assert.True(rider.transform.position.x < -0.5f);
		Play.Tap("Jump");
		Assert.Equal(Player.PlayerStatus.Jumping, rider.status);

		PlayerPrefs.SetInt("accelControl", 1);
		Play.Game(0, RuntimePlatform.Android);
		Assert.False(Play.Shows("Left"));
		Host.Tilt(new Vector3(0, -0.5f, 0));
		Host.Frames(40);
		Assert.True(rider.transform.position.x > 0.5f);
		Host.Tilt(new Vector3(0, 0, -1));
		Host.Frames(5);
		Assert.True(rider.transform.position.y > 0.3f);
	}

	[Fact]
	public void CaughtEggsScoreAndFillTheGaugeAPassedOneBreaksTheStreak()
	{
		Play.Start("splash");
		Play.Game(0);
		Egg[] eggs = Play.All<Egg>().OrderBy(e => e.transform.position.z).ToArray();
		// The gauge starts at 4 so that one caught egg brings it to 5, where the half-gauge sound
		// must start.
		rider.gaugeLevel = 4;
		Play.Ride(eggs[0].transform.position);
		Assert.Equal(1, rider.score);
		Assert.Equal(5, rider.gaugeLevel);
		Assert.True(rider.halfGaugeSource.isPlaying);
		Assert.Single(Play.All<EggFx>());
		Host.Frames(60);
		Assert.Empty(Play.All<EggFx>());
		// Passing 20 to the side and 5 beyond the second egg misses it, which resets the current
		// streak but keeps the best of 1.
		Play.Ride(eggs[1].transform.position + new Vector3(20, 0, 5));
		Assert.Equal(0, rider.eggsInARow);
		Assert.Equal(1, rider.bestEggSequence);
	}

	[Fact]
	public void ThunderStrikesEnemiesWithin20UnitsAndTornadoBlowsWhatItTouches()
	{
		Play.Start("splash");
		Play.Game(0);
		Enemy[] enemies = Play.All<Enemy>().Where(e => !e.blown).ToArray();
		// The test needs enemies on both sides of the 20-unit radius, so that a wrong radius
		// changes the counts below.
		int near = enemies.Count(e => Vector3.Distance(e.transform.position, rider.transform.position) <= 20);
		Assert.True(near > 0 && near < enemies.Length);
		// With a gauge of 5, Down scores a point and adds one Thunder for each enemy in range,
		// plus one BigThunder, and changes the ambient light. 50 frames later no thunder is left
		// and each struck enemy is destroyed or blown.
		rider.gaugeLevel = 5;
		Host.Hold(KeyCode.DownArrow);
		Host.Frames(2);
		Host.Release(KeyCode.DownArrow);
		Assert.Equal(near, rider.score);
		Assert.Equal(near, Thunder.instanceCount);
		Assert.Equal(1, BigThunder.instanceCount);
		Assert.NotEqual(level.ambientLights[0], RenderSettings.ambientLight);
		Host.Frames(50);
		Assert.Equal(0, Thunder.instanceCount + BigThunder.instanceCount);
		Assert.Equal(near, enemies.Count(e => !e || e.blown));

		// With a full gauge of 10, Down gives the tornado and its speed factor instead. Meeting an
		// octopus from 2.5 in front then blows it for 5 points and costs no life.
		rider.gaugeLevel = 10;
		Host.Hold(KeyCode.DownArrow);
		Host.Frames(1);
		Host.Release(KeyCode.DownArrow);
		Assert.True(rider.tornado.gameObject.active);
		Assert.Equal(rider.tornado.speedFactor, rider.speedFactor);
		Enemy target = Play.All<Enemy>().First(e => !e.blown && e.tag == "octopus");
		int score = rider.score;
		Play.Ride(target.transform.position - new Vector3(0, 0, 2.5f), 2);
		Assert.True(target.blown);
		Assert.Equal(score + 5, rider.score);
		Assert.Equal(3, rider.lives);
	}

	/// <summary>
	/// A speed boost gives speed factor 2, and a heart raises 2 lives to 3. Passing 3 under a
	/// camera view takes that view, and riding on to z 40 drops it, with speed near 10. Finally no
	/// log line may report a missing receiver.
	/// </summary>
	[Fact]
	public void BoostsHeartsAndCameraViewsActOnTheRider()
	{
		Play.Start("splash");
		Play.Game(0);
		Play.Ride(Play.Tagged("speedBoost").First().transform.position, 2);
		Assert.Equal(2, rider.speedFactor);
		Assert.True(PlayerCamera.instance.speedFx.gameObject.active);
		rider.lives = 2;
		GameObject heart = Play.Tagged("heart").First();
		Play.Ride(heart.transform.position);
		Assert.Equal(3, rider.lives);
		GameObject view = Play.Tagged("cameraView").First();
		Play.Ride(view.transform.position - new Vector3(0, 3, 0));
		Assert.Equal(view.transform, PlayerCamera.instance.cameraView);
		Play.Ride(new Vector3(20, 0, 40), 80);
		Assert.Null(PlayerCamera.instance.cameraView);
		Assert.InRange(rider.speed, 9.9f, 10.1f);
		Play.Ride(Play.Tagged("jumpBoost").First().transform.position);
		Assert.Equal(Player.PlayerStatus.Jumping, rider.status);
		Assert.Contains(Play.All<Trunk>(), t => t.rigidbody);
		Assert.Contains(Play.All<Shark>(), s => s.blown);
		Assert.DoesNotContain(Play.log, l => l.Contains("has no receiver"));
	}

	/// <summary>
	/// On choice 9, a bomb fish is pushed ahead and a spinning shark thrown up, and neither costs a
	/// life. The first octopus costs one life and drops as many lost eggs as its damage; a second
	/// octopus at once costs none. The lost eggs are gone 160 frames later, and an eel costs a life
	/// and sets the electric material.
	/// </summary>
	[Fact]
	public void EnemiesHitTheRiderSharksLungeAndBombFishArePushed()
	{
		Play.Start("splash");
		Play.Game(9);
		ExplosiveFish fish = Play.All<ExplosiveFish>().First();
		Play.Ride(fish.transform.position - new Vector3(0, 0.05f, 0.9f), 2);
		Assert.True(fish.rigidbody.velocity.z > 0);
		Assert.Equal(3, rider.lives);
		SpinningShark shark = Play.All<SpinningShark>().First();
		Play.Ride(shark.transform.position + new Vector3(0, 0.8f, -2.5f), 3);
		Assert.True(shark.rigidbody.velocity.y > 0);
		Octopus[] octopus = Play.All<Octopus>();
		Play.Ride(octopus[0].transform.position);
		Assert.Equal(2, rider.lives);
		Assert.Equal(octopus[0].damage, Play.All<LostEgg>().Length);
		Play.Ride(octopus[1].transform.position);
		Assert.Equal(2, rider.lives);
		Host.Frames(160);
		Assert.Empty(Play.All<LostEgg>());
		Play.Ride(Play.Tagged("eel").First().transform.position);
		Assert.Equal(1, rider.lives);
		Assert.Equal(rider.electricityMaterial, rider.avatarRenderer.material);
	}

	/// <summary>
	/// Winning with 2 lives stores medal 2, plays medal sound 1, saves level 1 and creates level
	/// 20's medal at 0. After 155 frames the score is time bonus + 20 + best streak. On choice 40
	/// the stored medal equals the lives left.
	/// </summary>
	[Fact]
	public void WonRaceScoresStoresTheMedalUnlocksAndOffersNext()
	{
		Play.Start("splash");
		Play.Game(0);
		rider.lives = 2;
		Play.Ride(Play.ToFinish().transform.position);
		Assert.Equal(Level.GameStatus.RaceWin, level.gameStatus);
		Assert.True(level.sfxMedals[1].isPlaying);
		Assert.True(Play.Shows("You win!") && Play.Shows("Level 21 unlocked") && Play.Shows("New record !"));
		Assert.Equal(2, PlayerPrefs.GetInt("level0medal"));
		Assert.Equal(1, PlayerPrefs.GetInt("level"));
		Assert.Equal(0, PlayerPrefs.GetInt("level20medal", -1));
		Host.Frames(155);
		Assert.True(Play.Shows("Medal: silver") && Play.Shows("Time bonus: " + rider.timeBonus));
		Assert.Equal(rider.timeBonus + 20 + rider.bestEggSequence, rider.score);
		Play.Tap("Next");
		Host.Frames(1);
		Assert.Equal(1, Level.levelNumber);
		Assert.Equal(Level.GameStatus.LevelStarted, level.gameStatus);

		Play.Game(40);
		Play.Ride(Play.ToFinish().transform.position);
		Host.Frames(160);
		Assert.Equal(rider.lives, PlayerPrefs.GetInt("level40medal"));
		Assert.Equal(rider.score, PlayerPrefs.GetInt("level40score"));
	}

	/// <summary>
	/// Three octopus hits, each followed by 110 frames, lose the race. 50 frames later Retry is
	/// offered but Next is not.
	/// </summary>
	[Fact]
	public void LostRaceAfterThreeHitsOffersMenuAndRetry()
	{
		Play.Start("splash");
		Play.Game(0);
		foreach (Octopus octopus in Play.All<Octopus>().Take(3)) {
			Play.Ride(octopus.transform.position);
			Host.Frames(110);
		}
		Assert.Equal(Level.GameStatus.RaceLoose, level.gameStatus);
		Assert.True(level.sfxLoose.isPlaying && Play.Shows("You lose!"));
		Host.Frames(50);
		Assert.True(Play.Shows("Best egg streak: 0") && Play.Shows("Retry"));
		Assert.False(Play.Shows("Next"));
		Play.Tap("Menu");
		Host.Frames(1);
		Assert.True(Play.Shows("titleChooseLevel"));
	}

	/// <summary>
	/// Two loads in a row check that section streaming survives a reload. Reaching z 61 destroys
	/// the nearest sandbank, and 25 frames later sections 1 and 2 replace 0 and 1.
	/// </summary>
	[Fact]
	public void StageStreamsItsSectionsOnEveryLoad()
	{
		Play.Start("splash");
		for (int load = 0; load < 2; load++) {
			Play.Game(0);
			Assert.Equal(new[] { 0, 1 }, Play.All<StageSection>().Select(s => s.id).OrderBy(i => i));
			Sandbank sandbank = Play.All<Sandbank>().OrderBy(b => b.transform.position.z).First();
			Play.Ride(new Vector3(20, 0, 61));
			Assert.False(sandbank);
			Host.Frames(25);
			Assert.Equal(new[] { 1, 2 }, Play.All<StageSection>().Select(s => s.id).OrderBy(i => i));
		}
		Assert.True(Play.All<SharedMaterials>()[0].jumpBoostMaterial.mainTextureOffset.x > 1);
	}
}
