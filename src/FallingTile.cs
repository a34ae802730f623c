/*
 * Keeps a kinematic tile in place until the player has passed it. The tile then drops with a
 * random spin and push, and is destroyed below boundary.
 */
using UnityEngine;

public class FallingTile : MonoBehaviour {

	public float boundary;

	private Transform _player;
	private Rigidbody _rigidBody;
	private float _stability;

	// Use this for initialization
	void Start () {
		_rigidBody = GetComponent<Rigidbody>();
		_rigidBody.drag = _rigidBody.drag * (Random.value + 1f);
		_player = GameObject.FindGameObjectWithTag("Player").transform;
		_stability = Random.value * 5f;
	}

	public void fall() {
		// Only a kinematic tile gets the impulses, so calling this again does nothing.
		if (_rigidBody.isKinematic) {
			_rigidBody.isKinematic = false;
			_rigidBody.AddTorque(Random.onUnitSphere * 100f);
			_rigidBody.AddForce(Random.onUnitSphere * 500f);
		}
	}

	void FixedUpdate () {
		Vector3 playerPos = _player.position;
		// Once the player is more than 3 plus a random 0 to 5 units ahead, each step has a 2%
		// chance to start the fall.
		if (playerPos.z > transform.position.z + 3f + _stability && _rigidBody.isKinematic && Random.value < .02) {
			fall();
		}
		if (transform.position.y < boundary) {
			Destroy(gameObject);
		}
	}

}
