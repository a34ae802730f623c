/*
 * Tracks the player's x exactly and keeps the starting z offset. It holds y at the starting height
 * difference from the player.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour {

	private Transform _player;
	private Vector3 _delta;
	
	void Start () {
		_player = GameObject.FindGameObjectWithTag("Player").transform;
		_delta = transform.position - _player.position;
	}
	
	void Update () {
		transform.position = new Vector3(_player.position.x, _delta.y, _delta.z + _player.position.z);
	}

}
