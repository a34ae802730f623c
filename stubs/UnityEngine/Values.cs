// A plain stand-in for the Unity engine (values): only the members the game's scripts, the example
// and the tests call, with real maths.
namespace UnityEngine {

	public enum Space { World, Self }

	public struct Vector3 {

		public float x;
		public float y;
		public float z;

		public Vector3(float argX, float argY, float argZ) {
			x = argX;
			y = argY;
			z = argZ;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }

		public float magnitude { get { return (float) System.Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 argA, Vector3 argB) {
			return new Vector3(argA.x + argB.x, argA.y + argB.y, argA.z + argB.z);
		}

		public static Vector3 operator -(Vector3 argA, Vector3 argB) {
			return new Vector3(argA.x - argB.x, argA.y - argB.y, argA.z - argB.z);
		}

		public static Vector3 operator *(Vector3 argA, float argScale) {
			return new Vector3(argA.x * argScale, argA.y * argScale, argA.z * argScale);
		}

		public static Vector3 Cross(Vector3 argA, Vector3 argB) {
			return new Vector3(argA.y * argB.z - argA.z * argB.y, argA.z * argB.x - argA.x * argB.z, argA.x * argB.y - argA.y * argB.x);
		}

		public static Vector3 ClampMagnitude(Vector3 argVector, float argMaxLength) {
			float length = argVector.magnitude;
			return length > argMaxLength ? argVector * (argMaxLength / length) : argVector;
		}

		public override string ToString() {
			return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}

	}

	public struct Quaternion {

		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float argX, float argY, float argZ, float argW) {
			x = argX;
			y = argY;
			z = argZ;
			w = argW;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		/// <summary>
		/// Turns argAngle degrees about argAxis; a zero axis turns nothing.
		/// </summary>
		public static Quaternion AngleAxis(float argAngle, Vector3 argAxis) {
			float length = argAxis.magnitude;
			if (length == 0f) {
				return identity;
			}
			double half = argAngle * System.Math.PI / 360.0;
			float s = (float) System.Math.Sin(half) / length;
			return new Quaternion(argAxis.x * s, argAxis.y * s, argAxis.z * s, (float) System.Math.Cos(half));
		}

		public static Quaternion operator *(Quaternion argA, Quaternion argB) {
			return new Quaternion(argA.w * argB.x + argA.x * argB.w + argA.y * argB.z - argA.z * argB.y,
			                      argA.w * argB.y - argA.x * argB.z + argA.y * argB.w + argA.z * argB.x,
			                      argA.w * argB.z + argA.x * argB.y - argA.y * argB.x + argA.z * argB.w,
			                      argA.w * argB.w - argA.x * argB.x - argA.y * argB.y - argA.z * argB.z);
		}

		public override string ToString() {
			return string.Format("({0:F2}, {1:F2}, {2:F2}, {3:F2})", x, y, z, w);
		}

	}

	public struct Color {

		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float argR, float argG, float argB, float argA = 1f) {
			r = argR;
			g = argG;
			b = argB;
			a = argA;
		}

		public static Color gray { get { return new Color(.5f, .5f, .5f); } }
		public static Color white { get { return new Color(1f, 1f, 1f); } }

		public static Color Lerp(Color argA, Color argB, float argT) {
			return new Color(Mathf.Lerp(argA.r, argB.r, argT), Mathf.Lerp(argA.g, argB.g, argT),
			                 Mathf.Lerp(argA.b, argB.b, argT), Mathf.Lerp(argA.a, argB.a, argT));
		}

		public override string ToString() {
			return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}

	}

	public static class Mathf {

		public static float Min(float argA, float argB) { return argA < argB ? argA : argB; }
		public static int Min(int argA, int argB) { return argA < argB ? argA : argB; }
		public static float Max(float argA, float argB) { return argA > argB ? argA : argB; }
		public static int Max(int argA, int argB) { return argA > argB ? argA : argB; }
		public static float Abs(float argValue) { return argValue < 0f ? -argValue : argValue; }
		public static int Abs(int argValue) { return argValue < 0 ? -argValue : argValue; }

		public static float Lerp(float argA, float argB, float argT) {
			return argA + (argB - argA) * Min(Max(argT, 0f), 1f);
		}

	}

	public static class Random {

		private static int _seed;
		private static System.Random _random = new System.Random();

		/// <summary>
		/// Setting the seed restarts the sequence, so a run can be repeated.
		/// </summary>
		public static int seed {
			get { return _seed; }
			set {
				_seed = value;
				_random = new System.Random(value);
			}
		}

		/// <summary>
		/// Draws from System.Random.NextDouble, so 1 never comes up, while Unity's Random.value can
		/// also return 1.
		/// </summary>
		public static float value { get { return (float) _random.NextDouble(); } }

		/// <summary>
		/// The upper bound is left out.
		/// </summary>
		public static int Range(int argMin, int argMax) {
			return _random.Next(argMin, argMax);
		}

		public static Vector3 onUnitSphere {
			get {
				float z = value * 2f - 1f;
				double angle = value * 2.0 * System.Math.PI;
				float r = (float) System.Math.Sqrt(1f - z * z);
				return new Vector3(r * (float) System.Math.Cos(angle), r * (float) System.Math.Sin(angle), z);
			}
		}

	}

}
