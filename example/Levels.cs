// The start's levels: the prefab assets and the scenes "MainLevel", "Win" and "Lose", built in code
// as their scene files would hold them; art is a blank placeholder.
using UnityEngine;

/// <summary>
/// Keeps the prefab assets that register makes once and the objects that mainLevel makes on each
/// MainLevel load. The public fields are reassigned on every such load, so Program and the tests
/// reach the current player, ball, sun and path through them.
/// </summary>
public static class Levels {

	public static GameObject player;
	public static GameObject ball;
	public static GameObject sun;
	public static GameObject path;
	/// <summary>
	/// Made once in register with Engine.prefab, outside the scene, so the scene clear of each
	/// level load leaves them and every MainLevel load reuses the same assets.
	/// </summary>
	private static Transform[] _tiles;
	private static Transform _companion;
	private static Transform[] _balloons;
	private static AudioClip _shatter;
	private static MusicSection[] _sections;

	/// <summary>
	/// Makes the prefab assets once and registers the levels by name.
	/// </summary>
	public static void register() {
		// Index 0 is the floor prefab and 1 the tree, in the order ForkingPath gets them as its
		// prefabs.
		_tiles = new Transform[] { tile("floor"), tile("tree") };
		// One balloon prefab, shared by the companion's WordBalloons and the path's; Program shows
		// index 0 on the path.
		_balloons = new Transform[] { Engine.prefab("balloon").AddComponent<WordBalloon>().transform };
		GameObject companion = Engine.prefab("companion");
		// No collisions land it, so it hovers over its cell until collected.
		companion.AddComponent<Rigidbody>().useGravity = false;
		Companion c = companion.AddComponent<Companion>();
		c.collectDistance = 11f;
		c.speed = 2.5f;
		c.lostHeight = -3f;
		companion.AddComponent<WordBalloons>().balloons = _balloons;
		_companion = companion.transform;
		_shatter = new AudioClip { name = "shatter" };
		_sections = new MusicSection[2];
		for (int i = 0 ; i < _sections.Length ; i++) {
			_sections[i] = new MusicSection();
			// Two clips a section, one per channel; the names are what Program prints when a
			// source plays, such as "section 1 channel 0".
			_sections[i].clips = new AudioClip[] { new AudioClip { name = "section " + i + " channel 0" }, new AudioClip { name = "section " + i + " channel 1" } };
			_sections[i].advanceProbability = .5f;
			// Section 0 gets .25 × 0 = 0 and section 1 gets .25.
			_sections[i].backtrackProbability = .25f * i;
		}
		Engine.addLevel("MainLevel", mainLevel);
		// Win and Lose build the same end screen, so only Application.loadedLevelName tells them
		// apart.
		Engine.addLevel("Win", endScreen);
		Engine.addLevel("Lose", endScreen);
	}

	private static Transform tile(string argName) {
		GameObject t = Engine.prefab(argName);
		t.AddComponent<Renderer>();
		Rigidbody body = t.AddComponent<Rigidbody>();
		// Kinematic, so the physics step leaves each placed tile where it is.
		body.isKinematic = true;
		body.drag = 1f;
		t.AddComponent<FallingTile>().boundary = -10f;
		return t.transform;
	}

	/// <summary>
	/// Runs on every MainLevel load, after the scene is cleared, so each load gets a fresh player,
	/// camera, path and sun.
	/// </summary>
	private static void mainLevel() {
		player = new GameObject("player");
		player.tag = "Player";
		player.AddComponent<CharacterController>();
		ball = new GameObject("ball");
		RollingBall rollingBall = player.AddComponent<RollingBall>();
		rollingBall.radius = .5f;
		rollingBall.ball = ball.transform;
		GameObject camera = new GameObject("camera");
		// Program's summary finds the camera by this tag.
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 8f, -10f);
		camera.AddComponent<Camera>();
		camera.AddComponent<FollowCamera>();
		camera.AddComponent<VolumeControl>().volume = .8f;
		path = new GameObject("path");
		ForkingPath forkingPath = path.AddComponent<ForkingPath>();
		forkingPath.width = 5;
		forkingPath.depth = 6;
		forkingPath.companionX = 2;
		forkingPath.companionY = 2;
		forkingPath.prefabs = _tiles;
		forkingPath.companionPrefab = _companion;
		forkingPath.shatterSound = _shatter;
		DayNight dayNight = path.AddComponent<DayNight>();
		dayNight.leftLight = new GameObject("left light").AddComponent<Light>();
		dayNight.rightLight = new GameObject("right light").AddComponent<Light>();
		dayNight.leftBackgroundColor = new Color(.9f, .8f, .5f);
		dayNight.leftAmbientColor = new Color(.6f, .6f, .5f);
		dayNight.rightBackgroundColor = new Color(.1f, .1f, .3f);
		dayNight.rightAmbientColor = new Color(.2f, .2f, .3f);
		dayNight.margin = 10f;
		MusicManager music = path.AddComponent<MusicManager>();
		music.sections = _sections;
		music.bpm = 120f;
		music.signature = 4f;
		music.sectionMeasures = 2f;
		music.minWaitTime = 2f;
		music.maxWaitTime = 4f;
		DistanceVolumeController volume = path.AddComponent<DistanceVolumeController>();
		volume.channel = 1;
		volume.minDistance = 3f;
		volume.maxDistance = 20f;
		path.AddComponent<WordBalloons>().balloons = _balloons;
		sun = new GameObject("sun");
		Spin spin = sun.AddComponent<Spin>();
		spin.rate = 30f;
		spin.axis = Vector3.up;
	}

	private static void endScreen() {
		new GameObject("end screen").AddComponent<WinScreen>();
	}

}
