// A plain stand-in for the Unity engine (light, camera, drawing and sound): nothing is drawn or
// heard; each keeps what it is given, so that a run can show it.
using System.Collections.Generic;

namespace UnityEngine {

	public class Light : Component {

		public float intensity = 1f;

	}

	public class Camera : Component {

		public Color backgroundColor;

	}

	public class Material {

		public Color color = Color.white;

	}

	public class Renderer : Component {

		public Material material { get; } = new Material();

	}

	public static class RenderSettings {

		public static Color fogColor;
		public static Color ambientLight;

	}

	public static class AudioListener {

		public static float volume = 1f;

	}

	public class AudioClip : Object {

	}

	public class AudioSource : Component {

		/// <summary>
		/// Where PlayClipAtPoint played, in order.
		/// </summary>
		public static List<Vector3> playedAtPoints = new List<Vector3>();

		public AudioClip clip;
		public float volume = 1f;
		public int timesPlayed;

		public void Play() {
			timesPlayed++;
		}

		public static void PlayClipAtPoint(AudioClip argClip, Vector3 argPosition) {
			playedAtPoints.Add(argPosition);
		}

	}

}
