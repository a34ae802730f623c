// A plain stand-in for the Unity engine (the frame loop and levels): Engine is the stand-in's own
// entry for the host, the rest only the members the game's scripts, the example and the tests call.
using System.Collections.Generic;

namespace UnityEngine {

	public static class Engine {

		public const float STEP = .02f;

		internal static List<GameObject> _scene = new List<GameObject>();
		private static Dictionary<string, System.Action> _levels = new Dictionary<string, System.Action>();
		internal static string _nextLevel;

		/// <summary>
		/// A prefab asset: made outside any scene, never ticked nor found; its clones are.
		/// </summary>
		public static GameObject prefab(string argName) {
			GameObject g = new GameObject(argName);
			_scene.Remove(g);
			return g;
		}

		/// <summary>
		/// Registers what Application.LoadLevel(argName) builds, as the level's scene would hold it.
		/// </summary>
		public static void addLevel(string argName, System.Action argBuild) {
			_levels[argName] = argBuild;
		}

		/// <summary>
		/// One frame: starts new behaviours, then FixedUpdate, physics and Update on the live ones;
		/// destroys and a level load take effect at its end.
		/// </summary>
		public static void step() {
			List<MonoBehaviour> live = new List<MonoBehaviour>(Object.FindObjectsOfType<MonoBehaviour>());
			foreach (MonoBehaviour b in live) {
				if (!b._started) {
					b._started = true;
					b.send("Start");
				}
			}
			foreach (MonoBehaviour b in live) {
				b.send("FixedUpdate");
			}
			foreach (Rigidbody r in Object.FindObjectsOfType<Rigidbody>()) {
				r.move();
			}
			foreach (MonoBehaviour b in live) {
				b.send("Update");
			}
			_scene.RemoveAll(g => g._destroyed);
			Input.anyKeyDown = false;
			System.Array.Clear(Input.mouseButtons);
			if (_nextLevel != null) {
				_scene.Clear();
				Application.loadedLevelName = _nextLevel;
				_nextLevel = null;
				_levels[Application.loadedLevelName]();
			}
		}

	}

	public static class Application {

		public static string loadedLevelName { get; internal set; }

		/// <summary>
		/// Unloads every scene object and loads the level at the end of the step.
		/// </summary>
		public static void LoadLevel(string argName) {
			Engine._nextLevel = argName;
		}

	}

	public static class Time {

		public static float deltaTime { get { return Engine.STEP; } }

	}

	/// <summary>
	/// The host sets what is pressed for one step.
	/// </summary>
	public static class Input {

		public static bool anyKeyDown;
		public static bool[] mouseButtons = new bool[3];

		public static bool GetMouseButton(int argButton) {
			return mouseButtons[argButton];
		}

	}

}
