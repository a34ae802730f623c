/*
 * Spins the ball model about the horizontal axis perpendicular to the controller's velocity. The
 * angle is speed times radius.
 */
using UnityEngine;

public class RollingBall : MonoBehaviour {

	public float radius;
	public Transform ball;

	private CharacterController _controller;

	void Start () {
		_controller = GetComponent<CharacterController>();
	}
	
	void FixedUpdate () {
		Vector3 axis = Vector3.Cross(Vector3.up, _controller.velocity);
		ball.transform.Rotate(axis, _controller.velocity.magnitude * radius, Space.World);
	}

}
