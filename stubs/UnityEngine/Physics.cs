// A plain stand-in for the Unity engine (physics): bodies move under gravity and drag, with no
// collisions; only the members the game's scripts, the example and the tests call.
namespace UnityEngine {

	public class Rigidbody : Component {

		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float drag;
		public bool isKinematic;
		public bool useGravity = true;

		public void AddForce(Vector3 argForce) {
			velocity = velocity + argForce * Time.deltaTime;
		}

		public void AddTorque(Vector3 argTorque) {
			angularVelocity = angularVelocity + argTorque * Time.deltaTime;
		}

		/// <summary>
		/// One fixed step of a body that is not kinematic (mass 1; angular velocity in radians).
		/// </summary>
		internal void move() {
			if (isKinematic) {
				return;
			}
			if (useGravity) {
				velocity = velocity + new Vector3(0f, -9.81f, 0f) * Time.deltaTime;
			}
			velocity = velocity * Mathf.Max(1f - drag * Time.deltaTime, 0f);
			transform.position = transform.position + velocity * Time.deltaTime;
			transform.Rotate(angularVelocity, angularVelocity.magnitude * Time.deltaTime * 57.29578f, Space.World);
		}

	}

	public class CharacterController : Component {

		public Vector3 velocity { get; private set; }

		public void Move(Vector3 argMotion) {
			transform.position = transform.position + argMotion;
			velocity = argMotion * (1f / Time.deltaTime);
		}

	}

}
