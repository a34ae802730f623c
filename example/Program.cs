// The start: does the Unity engine's part on its stand-in and no more. It loads "MainLevel", moves
// the player along the route given on the command line as a user would, and prints what a player
// would see or hear change.
//   dotnet run --project example -- [seed] route...
//   L / R: take the left or right branch at the next fork, down its middle; F: walk off the path;
//   D: let the collected companion fall.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Calls Engine.step itself and moves the player only through its CharacterController, as input
/// would. After every step it compares the scene with what the last step saw and prints each
/// change.
/// </summary>
public static class Program {

	/// <summary>
	/// Units per second; at Engine.STEP .02 the player moves .02 units a step.
	/// </summary>
	private const float SPEED = 1f;

	private static int _steps;
	private static string _level;
	private static HashSet<FallingTile> _tiles = new HashSet<FallingTile>();
	private static int _laid;
	private static int _falling;
	private static int _removed;
	private static HashSet<float> _rows = new HashSet<float>();
	private static Dictionary<Companion, bool> _companions = new Dictionary<Companion, bool>();
	private static HashSet<WordBalloon> _balloons = new HashSet<WordBalloon>();
	private static Dictionary<AudioSource, int> _sources = new Dictionary<AudioSource, int>();

	public static void Main(string[] argArgs) {
		int first = 0;
		int seed;
		// A first argument that parses as an integer seeds Random, and the route starts after it,
		// so "7 L R" seeds 7 and takes L then R. Otherwise the run is unseeded and every argument
		// is a route letter.
		if (argArgs.Length > 0 && int.TryParse(argArgs[0], out seed)) {
			Random.seed = seed;
			first = 1;
		}
		Levels.register();
		Application.LoadLevel("MainLevel");
		// LoadLevel only takes effect at the end of a step, so this step builds MainLevel;
		// Levels.path is not set before it.
		step();
		// As a scene event would.
		Levels.path.GetComponent<WordBalloons>().ShowBalloon(0);
		ForkingPath forkingPath = Levels.path.GetComponent<ForkingPath>();
		// Tiles to shift sideways at a fork: width 5 gives (5 + 1) / 2 = 3, truncated to an
		// integer.
		int offset = (int) ((forkingPath.width + 1f) / 2f);
		float centre = 0f;
		float start = 0f;
		for (int i = first ; i < argArgs.Length && _level == "MainLevel" ; i++) {
			print("route: " + argArgs[i]);
			if (argArgs[i] == "D") {
				foreach (Companion c in Object.FindObjectsOfType<Companion>().Where(c => c.collected)) {
					c.GetComponent<Rigidbody>().useGravity = true;
				}
			} else if (argArgs[i] == "F") {
				// Walks along +x; once more than width units past the centre line, the downward
				// speed grows by 9.81 a second. The loop ends only when the level changes.
				float fall = 0f;
				while (_level == "MainLevel") {
					if (Levels.player.transform.position.x - centre > forkingPath.width) {
						fall -= 9.81f * Engine.STEP;
					}
					move(new Vector3(SPEED * Engine.STEP, fall * Engine.STEP, 0f));
				}
			} else {
				// Walks down the middle of the current segment to its last row, then shifts the
				// centre offset tiles to the chosen side (L is negative x). It moves start past
				// the segment and the offset rows between, then walks to the branch's last row.
				walk(centre, start + (forkingPath.depth - 1) * TileBlock.TILE_SIZE);
				centre += (argArgs[i] == "L" ? -offset : offset) * TileBlock.TILE_SIZE;
				start += (forkingPath.depth + offset) * TileBlock.TILE_SIZE;
				walk(centre, start + (forkingPath.depth - 1) * TileBlock.TILE_SIZE);
			}
		}
		// 60 steps is 1.2 s, past the one second after which the tests show the end screen taking
		// input. The press that follows lasts one step, since Engine.step clears it.
		if (_level != "MainLevel") {
			for (int i = 0 ; i < 60 ; i++) {
				step();
			}
			print("a key is pressed");
			Input.anyKeyDown = true;
			step();
		}
	}

	/// <summary>
	/// Walks toward argX, down the path, until past argZ.
	/// </summary>
	private static void walk(float argX, float argZ) {
		// Each step moves s forward in z and at most s sideways, so a target 3 units to the side
		// takes 150 steps to reach.
		float s = SPEED * Engine.STEP;
		while (_level == "MainLevel" && Levels.player.transform.position.z < argZ) {
			move(new Vector3(Mathf.Min(Mathf.Max(argX - Levels.player.transform.position.x, -s), s), 0f, s));
		}
	}

	private static void move(Vector3 argMotion) {
		Levels.player.GetComponent<CharacterController>().Move(argMotion);
		step();
	}

	private static void step() {
		int shatters = AudioSource.playedAtPoints.Count;
		Engine.step();
		_steps++;
		if (Application.loadedLevelName != _level) {
			_level = Application.loadedLevelName;
			_tiles.Clear();
			_companions.Clear();
			_balloons.Clear();
			_sources.Clear();
			print("level loaded: " + _level);
		}
		// Other levels are not watched; Levels still points at the last MainLevel's objects, which
		// are gone.
		if (_level != "MainLevel") {
			return;
		}
		Vector3 player = Levels.player.transform.position;
		if (AudioSource.playedAtPoints.Count > shatters) {
			Vector3 at = AudioSource.playedAtPoints[shatters];
			// Only the first new shatter is reported; a sound at greater x than the player means
			// the player took the left branch.
			print("branch taken: " + (at.x > player.x ? "left" : "right") + "; the other crumbles; shatter sound at " + at);
		}
		watchTiles();
		foreach (Companion c in Object.FindObjectsOfType<Companion>()) {
			bool collected;
			if (!_companions.TryGetValue(c, out collected)) {
				print("companion drops in at " + c.transform.position);
			} else if (c.collected && !collected) {
				print("companion collected at " + c.transform.position);
			} else if (!c.collected && collected) {
				print("companion lost at " + c.transform.position);
			}
			_companions[c] = c.collected;
		}
		WordBalloon[] balloons = Object.FindObjectsOfType<WordBalloon>();
		foreach (WordBalloon b in balloons.Where(b => !_balloons.Contains(b))) {
			print("balloon shown at " + b.transform.position);
		}
		// Gone balloons are only counted against the last set, so several going in one step print
		// one line.
		if (balloons.Length < _balloons.Count) {
			print("balloon gone");
		}
		_balloons = new HashSet<WordBalloon>(balloons);
		foreach (AudioSource a in Object.FindObjectsOfType<AudioSource>()) {
			int played;
			_sources.TryGetValue(a, out played);
			if (a.timesPlayed > played) {
				print("music plays " + a.clip.name + " at volume " + a.volume.ToString("F2"));
			}
			_sources[a] = a.timesPlayed;
		}
		if (_steps % 50 == 0) {
			summary(player);
		}
	}

	/// <summary>
	/// New tiles count as laid and add their z to the row set, so distinct z values count rows.
	/// Tiles present last step but not now count as removed, and falling is recounted each step as
	/// the non-kinematic ones.
	/// </summary>
	private static void watchTiles() {
		HashSet<FallingTile> tiles = new HashSet<FallingTile>(Object.FindObjectsOfType<FallingTile>());
		foreach (FallingTile t in tiles.Where(t => !_tiles.Contains(t))) {
			_laid++;
			_rows.Add(t.transform.position.z);
		}
		_removed += _tiles.Count(t => !tiles.Contains(t));
		_falling = tiles.Count(t => !t.GetComponent<Rigidbody>().isKinematic);
		_tiles = tiles;
	}

	/// <summary>
	/// Once a second: what is seen and heard now.
	/// </summary>
	private static void summary(Vector3 argPlayer) {
		print("player at " + argPlayer + "; tiles laid " + _laid + " in " + _rows.Count + " rows, falling " + _falling + ", removed " + _removed);
		// Laid, rows and removed cover one summary and restart here; falling is a current count,
		// not a total.
		_laid = 0;
		_rows.Clear();
		_removed = 0;
		DayNight dayNight = Levels.path.GetComponent<DayNight>();
		GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
		print("lights left " + dayNight.leftLight.intensity.ToString("F2") + " right " + dayNight.rightLight.intensity.ToString("F2")
		      + (dayNight.locked ? " (locked)" : "") + "; background " + camera.camera.backgroundColor
		      + "; camera at " + camera.transform.position);
		print("ball turned " + Levels.ball.transform.rotation + "; sun turned " + Levels.sun.transform.rotation
		      + "; music volumes " + string.Join(", ", Levels.path.GetComponents<AudioSource>().Select(a => a.volume.ToString("F2")))
		      + "; listener " + AudioListener.volume);
		foreach (Companion c in Object.FindObjectsOfType<Companion>().Where(c => c.collected)) {
			print("companion following, " + (argPlayer - c.transform.position).magnitude.ToString("F1") + " units away");
		}
	}

	private static void print(string argLine) {
		System.Console.WriteLine(string.Format("{0,6:F2}s {1}", _steps * Engine.STEP, argLine));
	}

}
