using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of the game, then the rules they rest on; the scripts run on the
/// stand-in's frame loop, joined as the start's levels join them.
/// </summary>
public class GameTests {

	static GameTests() {
		Levels.register();
	}

	// Path start
	[Fact]
	public void theFirstSegmentIsLaidRowByRowThenForksJoinedByAZigzag() {
		Random.seed = 1;
		load("MainLevel");
		// The load took one step and this is the second: only the first row, 5 tiles for width 5,
		// is laid.
		run(1);
		Assert.Equal(5, tiles(p => p.z == 0f).Length);
		Assert.Empty(tiles(p => p.z == 2f));
		run(5);
		// Five steps later the segment's floor is complete, width 5 × depth 6 = 30 tiles up to z
		// 10. Then come 8 tiles short of z 18 and branches on both sides of x 0.
		Assert.Equal(30, tiles(p => p.z <= 10f).Count(t => t.name == "floor(Clone)"));
		Assert.Equal(8, tiles(p => p.z > 10f && p.z < 18f).Length);
		Assert.NotEmpty(tiles(p => p.z >= 18f && p.x < 0f));
		Assert.NotEmpty(tiles(p => p.z >= 18f && p.x > 0f));
	}

	// Branch choice
	[Fact]
	public void passingTheBranchesTakesThePlayersSideAndCrumblesTheOther() {
		startMain();
		// Standing at the start of the left branch plays the shatter at (6, 0, 18) on the right
		// branch. Five of that branch's tiles stop being kinematic, DayNight locks and 21 tiles
		// are laid past z 29.
		Levels.player.transform.position = new Vector3(-6f, 0f, 19f);
		run(1);
		Assert.Equal(new Vector3(6f, 0f, 18f), AudioSource.playedAtPoints.Last());
		Assert.Equal(5, tiles(p => p.x > 1f && p.z > 17f && p.z < 29f).Count(t => !t.GetComponent<Rigidbody>().isKinematic));
		Assert.True(Levels.path.GetComponent<DayNight>().locked);
		Assert.Equal(21, tiles(p => p.z > 29f && p.z < 35f).Length);
		// 300 steps (6 s) later the right branch is gone and the left one still stands.
		run(300);
		Assert.Empty(tiles(p => p.x > 1f && p.z > 17f && p.z < 29f));
		Assert.NotEmpty(tiles(p => p.x < -1f && p.z > 17f && p.z < 29f));
	}

	// Crumbling behind the player
	[Fact]
	public void tilesFarBehindThePlayerFallAndAreRemoved() {
		startMain();
		Levels.player.transform.position = new Vector3(0f, 0f, 14f);
		// Eight seconds with the player at z 14 clear everything up to z 4, while the 8 tiles
		// around the player stay kinematic.
		run(400);
		Assert.Empty(tiles(p => p.z <= 4f));
		Assert.Equal(8, tiles(p => p.z > 11f && p.z < 17f).Count(t => t.GetComponent<Rigidbody>().isKinematic));
	}

	// Path genes
	[Fact]
	public void getTileAtGivesTheCompanionCellThenTheFirstCoveringGeneThenTheDefaultColumns() {
		PathDefinition d = new PathDefinition(1, 1, 9, 6);
		d.addGene(gene(d, 2, 1, 2));
		d.addGene(gene(d, 0, 2, 2));
		Assert.Equal(1, d.getTileAt(1, 1).type);
		Assert.Equal(2, d.getTileAt(2, 3).type);
		Assert.Equal(0, d.getTileAt(3, 3).type);
		Assert.Equal(1, d.getTileAt(6, 5).type);
		Assert.Equal(0, d.getTileAt(7, 5).type);
	}

	[Fact]
	public void mutationsStayInsideThePath() {
		// Seed 12 draws above the add probability first: only the empty definition's own branch adds a gene.
		Random.seed = 12;
		PathDefinition d = new PathDefinition(0, 0, 7, 4);
		// Reads the private _genes field of the definition that mutate returns, so renaming that
		// field fails here at run time, not at compile time.
		List<Gene> genes = (List<Gene>) typeof(PathDefinition).GetField("_genes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(d.mutate());
		Assert.Single(genes);
		Gene g = gene(d, 1, 0, 3);
		// 200 mutations of a 1×1 gene in a 7×4 definition keep x in 0–6, y in 0–3, width at 1 and
		// height at 1 or 2.
		for (int i = 0 ; i < 200 ; i++) {
			g = g.mutate();
			Assert.InRange(g.x, 0, 6);
			Assert.InRange(g.y, 0, 3);
			Assert.Equal(1, g.width);
			Assert.InRange(g.height, 1, 2);
		}
	}

	[Fact]
	public void bridgesWidenRowByRowAndZigzagsSwingFromEdgeToEdge() {
		Transform[] prefabs = { Engine.prefab("tile").AddComponent<Renderer>().transform };
		Bridge bridge = new Bridge(prefabs, Vector3.zero, 9, 3);
		bridge.generate();
		// cells maps x back to columns, so for width 9 x 0 is column (9 − 1) / 2 = 4. The rows
		// widen by one column on each side, 3–5, 2–6 and 1–7, giving 3, 5 and 7 tiles.
		Assert.Equal("3,0 4,0 5,0 2,1 3,1 4,1 5,1 6,1 1,2 2,2 3,2 4,2 5,2 6,2 7,2", cells(bridge));
		Zigzag zigzag = new Zigzag(prefabs[0], Vector3.zero, 5, 3);
		zigzag.generate();
		// Width 5, depth 3: starts at columns 3 and 4 on row 0, climbs column 4 and runs back to
		// column 0 on row 2.
		Assert.Equal("3,0 4,0 4,1 4,2 3,2 2,2 1,2 0,2", cells(zigzag));
	}

	// Companion
	[Fact]
	public void aCollectedCompanionFollowsAndLeadsToTheWin() {
		startMain();
		pass(-6f, 19f);
		Companion companion = Object.FindObjectsOfType<Companion>().Single(c => c.collected);
		Assert.Same(companion.transform, Levels.path.GetComponent<DistanceVolumeController>().target);
		Assert.DoesNotContain(Object.FindObjectsOfType<Companion>(), c => c.transform.position.z > 30f);
		Rigidbody body = companion.GetComponent<Rigidbody>();
		float fastest = 0f;
		// Over 10 seconds the companion never moves faster than 1.25 units a second, and it ends
		// 2.4–2.5 units from the player, at rest.
		for (int i = 0 ; i < 500 ; i++) {
			run(1);
			fastest = Mathf.Max(fastest, body.velocity.magnitude);
		}
		Assert.InRange(fastest, .1f, 1.2501f);
		Assert.InRange((companion.transform.position - Levels.player.transform.position).magnitude, 2.4f, 2.5f);
		Assert.Equal(Vector3.zero, body.velocity);
		// The next fork lays 8 tiles between z 47 and 53, with no companion past z 30 while one is
		// held; entering the branch at z 55 wins.
		pass(-12f, 37f);
		Assert.Equal(8, tiles(p => p.z > 47f && p.z < 53f).Length);
		Assert.DoesNotContain(Object.FindObjectsOfType<Companion>(), c => c.transform.position.z > 30f);
		pass(-12f, 55f);
		Assert.Equal("Win", Application.loadedLevelName);
	}

	// Companion lost
	[Fact]
	public void aLostCompanionIsReportedOnceAndALaterOneStillWins() {
		startMain();
		pass(-6f, 19f);
		// Drops the held companion to y -5, under the -3 lostHeight that Levels gives it. After
		// the next fork the level is still MainLevel with two companions at z 58, and the game is
		// won three branches later.
		Object.FindObjectsOfType<Companion>().Single(c => c.collected).transform.position = new Vector3(-6f, -5f, 22f);
		run(2);
		pass(-12f, 37f);
		Assert.Equal("MainLevel", Application.loadedLevelName);
		Assert.Equal(2, Object.FindObjectsOfType<Companion>().Count(c => c.transform.position.z == 58f));
		pass(-18f, 55f);
		pass(-24f, 73f);
		pass(-24f, 91f);
		Assert.Equal("Win", Application.loadedLevelName);
	}

	// Win and lose
	[Fact]
	public void fallingLosesAndTheEndScreenWaitsASecondForAKeyOrClick() {
		startMain();
		// y -21 loses at once. A key 21 steps into Lose (.42 s) is ignored, and a click 62 steps
		// in (1.24 s) reloads MainLevel.
		Levels.player.transform.position = new Vector3(0f, -21f, 0f);
		run(1);
		Assert.Equal("Lose", Application.loadedLevelName);
		run(20);
		Input.anyKeyDown = true;
		run(1);
		Assert.Equal("Lose", Application.loadedLevelName);
		run(40);
		Input.mouseButtons[0] = true;
		run(1);
		Assert.Equal("MainLevel", Application.loadedLevelName);
	}

	// Music
	[Fact]
	public void musicPlaysSectionsInTurnThenWaitsAndStartsAgain() {
		// Each section is one one-beat measure at 60 bpm, 1 s or 50 steps. Section 0 starts first
		// and section 1 within 60 steps, nothing starts in the 2 s wait, and section 0 starts
		// again within the next 50.
		AudioSource[] sources = music(1f, 0f, 1f, 0f);
		Assert.Equal("1 0 1 0", played(sources));
		run(60);
		Assert.Equal("1 1 1 1", played(sources));
		run(100);
		Assert.Equal("1 1 1 1", played(sources));
		run(50);
		Assert.Equal("2 1 2 1", played(sources));
		// setVolume(1, .3) sets channel 1 of every section, the last two sources.
		sources[0].GetComponent<MusicManager>().setVolume(1, .3f);
		Assert.Equal("1 1 0.3 0.3", string.Join(" ", sources.Select(s => s.volume)));
	}

	[Fact]
	public void musicBacktracksBeforeItAdvancesAndOtherwiseStays() {
		// With section 1 backtracking at 1, section 0 plays again within 110 steps instead of
		// after the wait. With section 0 never advancing, it replays and section 1 never plays.
		AudioSource[] sources = music(1f, 0f, 1f, 1f);
		run(110);
		Assert.Equal("2 1 2 1", played(sources));
		sources = music(0f, 0f, 1f, 0f);
		run(60);
		Assert.Equal("2 0 2 0", played(sources));
	}

	// Companion volume
	[Fact]
	public void theCompanionChannelFallsOffLinearlyBetweenItsDistances() {
		GameObject target = null;
		DistanceVolumeController controller = null;
		scene(() => {
			player();
			target = new GameObject("target");
			MusicManager music = new GameObject("music").AddComponent<MusicManager>();
			music.sections = new MusicSection[] { section(0f, 0f) };
			controller = music.gameObject.AddComponent<DistanceVolumeController>();
			controller.channel = 1;
			controller.minDistance = 2f;
			controller.maxDistance = 6f;
			controller.target = target.transform;
		});
		// The target sits at z 1, 8 and 4 from the player at the origin. Inside 2 gives 1, beyond
		// 6 gives 0, and 4 gives (6 − 4) / (6 − 2) = .5.
		float[] volumes = new float[] { 1f, 8f, 4f }.Select(z => {
			target.transform.position = new Vector3(0f, 0f, z);
			run(1);
			return controller.gameObject.GetComponents<AudioSource>()[1].volume;
		}).ToArray();
		Assert.Equal(new float[] { 1f, 0f, .5f }, volumes);
		controller.target = null;
		run(1);
		Assert.Equal(0f, controller.gameObject.GetComponents<AudioSource>()[1].volume);
	}

	// Day and night
	[Fact]
	public void dayAndNightFadeWithThePlayersSideEasedAndHoldWhileLocked() {
		GameObject p = null;
		Camera camera = null;
		DayNight dayNight = null;
		scene(() => {
			p = player();
			GameObject c = new GameObject("camera");
			c.tag = "MainCamera";
			camera = c.AddComponent<Camera>();
			dayNight = new GameObject("day").AddComponent<DayNight>();
			dayNight.leftLight = new GameObject("left").AddComponent<Light>();
			dayNight.rightLight = new GameObject("right").AddComponent<Light>();
			dayNight.leftBackgroundColor = Color.white;
			dayNight.leftAmbientColor = new Color(1f, 0f, 0f);
			dayNight.rightAmbientColor = new Color(0f, 0f, 1f);
			dayNight.margin = 10f;
			dayNight.origin = new Vector3(2f, 0f, 0f);
		});
		// The player is 5 units right of the origin, half the 10 margin. After one step the right
		// light has moved only a little from .5; once settled it is .75 and the left is .25. The
		// white left background blends toward the all-zero right one to green .25.
		p.transform.position = new Vector3(7f, 0f, 0f);
		run(1);
		Assert.InRange(dayNight.rightLight.intensity, .505f, .515f);
		run(300);
		Assert.Equal(.75f, dayNight.rightLight.intensity, 3);
		Assert.Equal(.25f, dayNight.leftLight.intensity, 3);
		Assert.Equal(.25f, camera.backgroundColor.g, 3);
		Assert.Equal(.25f, RenderSettings.fogColor.g, 3);
		Assert.Equal(.75f, RenderSettings.ambientLight.b, 3);
		// Locked, it keeps .75 even with the player 22 units to the other side.
		dayNight.locked = true;
		p.transform.position = new Vector3(-20f, 0f, 0f);
		run(50);
		Assert.Equal(.75f, dayNight.rightLight.intensity, 3);
	}

	// Camera
	[Fact]
	public void theCameraFollowsThePlayersXAndZAtItsHeight() {
		GameObject p = null;
		GameObject camera = null;
		scene(() => {
			p = player();
			camera = new GameObject("camera");
			camera.transform.position = new Vector3(1f, 8f, -10f);
			camera.AddComponent<FollowCamera>();
		});
		run(1);
		// The camera starts at (1, 8, −10) with the player at the origin. After the player moves
		// to (3, 0, 5), it takes the player's x, keeps y 8 and keeps the −10 z offset.
		p.transform.position = new Vector3(3f, 0f, 5f);
		run(1);
		Assert.Equal(new Vector3(3f, 8f, -5f), camera.transform.position);
	}

	// Rolling ball
	[Fact]
	public void theBallTurnsAcrossTheMotionBySpeedAndRadius() {
		GameObject p = null;
		GameObject ball = null;
		scene(() => {
			p = player();
			p.AddComponent<CharacterController>();
			ball = new GameObject("ball");
			RollingBall rolling = p.AddComponent<RollingBall>();
			rolling.radius = .5f;
			rolling.ball = ball.transform;
		});
		run(1);
		// One step's move of .2 along z, after which the ball must have turned 5° about +x, across
		// the motion.
		p.GetComponent<CharacterController>().Move(new Vector3(0f, 0f, .2f));
		run(1);
		Quaternion expected = Quaternion.AngleAxis(5f, new Vector3(1f, 0f, 0f));
		Assert.Equal(expected.x, ball.transform.rotation.x, 4);
		Assert.Equal(expected.w, ball.transform.rotation.w, 4);
	}

	// Spin
	[Fact]
	public void spinTurnsAtItsRateAboutItsAxis() {
		Spin spin = null;
		scene(() => {
			spin = new GameObject("sun").AddComponent<Spin>();
			spin.rate = 90f;
			spin.axis = Vector3.up;
		});
		// 50 steps is 1 s at 90° a second, and a 90° turn about y has y = w = sin 45° ≈ .7071.
		run(50);
		Assert.Equal(.7071f, spin.transform.rotation.y, 3);
		Assert.Equal(.7071f, spin.transform.rotation.w, 3);
	}

	// Listener volume
	[Fact]
	public void theListenerVolumeIsSetWhenTheSceneStarts() {
		scene(() => new GameObject("camera").AddComponent<VolumeControl>().volume = .3f);
		run(1);
		Assert.Equal(.3f, AudioListener.volume);
	}

	// Word balloons
	[Fact]
	public void aBalloonShowsAboveItsObjectAndGoesAfterTwoSeconds() {
		WordBalloons balloons = null;
		scene(() => {
			balloons = new GameObject("talker").AddComponent<WordBalloons>();
			balloons.transform.position = new Vector3(1f, 2f, 3f);
			balloons.balloons = new Transform[] { Engine.prefab("balloon").AddComponent<WordBalloon>().transform };
		});
		// Called between steps, the balloon appears at once, 2 units above the object. It is still
		// there at 95 steps (1.9 s) and gone by 105 (2.1 s).
		balloons.ShowBalloon(0);
		Assert.Equal(new Vector3(1f, 4f, 3f), Object.FindObjectsOfType<WordBalloon>().Single().transform.position);
		run(95);
		Assert.Single(Object.FindObjectsOfType<WordBalloon>());
		run(10);
		Assert.Empty(Object.FindObjectsOfType<WordBalloon>());
	}

	private static void run(int argSteps) {
		for (int i = 0 ; i < argSteps ; i++) {
			Engine.step();
		}
	}

	/// <summary>
	/// LoadLevel takes effect at the end of this step; the new level's Start calls come in the step
	/// after.
	/// </summary>
	private static void load(string argLevel) {
		Application.LoadLevel(argLevel);
		run(1);
	}

	private static void scene(System.Action argBuild) {
		Engine.addLevel("Test", argBuild);
		load("Test");
	}

	/// <summary>
	/// MainLevel with its first segment and branches laid.
	/// </summary>
	private static void startMain() {
		Random.seed = 1;
		load("MainLevel");
		run(8);
	}

	/// <summary>
	/// Puts the player at the start of a branch and lets the game see it.
	/// </summary>
	private static void pass(float argX, float argZ) {
		// Set directly, not through CharacterController.Move, so the controller's velocity is left
		// as it was.
		Levels.player.transform.position = new Vector3(argX, 0f, argZ);
		run(2);
	}

	private static GameObject player() {
		GameObject p = new GameObject("player");
		p.tag = "Player";
		return p;
	}

	private static GameObject[] tiles(System.Func<Vector3, bool> argWhere) {
		return Object.FindObjectsOfType<FallingTile>().Select(t => t.gameObject).Where(t => argWhere(t.transform.position)).ToArray();
	}

	private static string cells(TileBlock argBlock) {
		return string.Join(" ", argBlock.tiles.Select(t => (t.transform.position.x / TileBlock.TILE_SIZE + (argBlock.width - 1) / 2f) + "," + t.transform.position.z / TileBlock.TILE_SIZE));
	}

	private static Gene gene(PathDefinition argDefinition, int argType, int argX, int argY) {
		Gene g = new Gene(argDefinition);
		g.type = argType;
		g.x = argX;
		g.y = argY;
		g.width = 1;
		g.height = 1;
		return g;
	}

	private static MusicSection section(float argAdvance, float argBacktrack) {
		MusicSection s = new MusicSection();
		s.clips = new AudioClip[] { new AudioClip(), new AudioClip() };
		s.advanceProbability = argAdvance;
		s.backtrackProbability = argBacktrack;
		return s;
	}

	/// <summary>
	/// Two sections of a second each, two seconds' wait; its sources by channel, then section.
	/// </summary>
	private static AudioSource[] music(float argAdvance0, float argBacktrack0, float argAdvance1, float argBacktrack1) {
		MusicManager music = null;
		scene(() => {
			music = new GameObject("music").AddComponent<MusicManager>();
			music.sections = new MusicSection[] { section(argAdvance0, argBacktrack0), section(argAdvance1, argBacktrack1) };
			music.bpm = 60f;
			music.signature = 1f;
			music.sectionMeasures = 1f;
			music.minWaitTime = 2f;
			music.maxWaitTime = 2f;
		});
		run(1);
		return music.gameObject.GetComponents<AudioSource>();
	}

	private static string played(AudioSource[] argSources) {
		return string.Join(" ", argSources.Select(s => s.timesPlayed));
	}

}
