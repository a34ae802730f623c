/*
 * Follows the player after being collected. It becomes collected once the player comes within
 * collectDistance. After that it is pushed toward the player at a capped speed. If it falls below
 * lostHeight, it reports the loss to its ForkingPath.
 */
using UnityEngine;

public class Companion : MonoBehaviour {

	public float collectDistance;
	public float speed;
	public float lostHeight;
	public bool collected;
	public ForkingPath forkingPath;

	private Transform _player;
	private Rigidbody _rigidbody;
	private WordBalloons _wordBalloons;

	void Start () {
		collected = false;
		_player = GameObject.FindGameObjectWithTag("Player").transform;
		_rigidbody = GetComponent<Rigidbody>();
		_wordBalloons = GetComponent<WordBalloons>();
	}

	void FixedUpdate () {
		// Falling below lostHeight reports the loss once; the companion is then left to fall.
		if (transform.position.y < lostHeight) {
			if (forkingPath != null) {
				forkingPath.onCompanionLost();
				forkingPath = null;
				collected = false;
			}
			return;
		}
		Vector3 delta = _player.transform.position - transform.position;
		if (!collected) {
			if (delta.magnitude <= collectDistance) {
				collected = true;
			}
		} else if (delta.magnitude > 2.5f) {
			_rigidbody.AddForce(delta * speed);
			_rigidbody.velocity = Vector3.ClampMagnitude(_rigidbody.velocity, speed / 2f);
		} else {
			_rigidbody.velocity = Vector3.zero;
		}
	}

}
