using UnityEngine;

public class Spin : MonoBehaviour {

	public float rate;
	public Vector3 axis;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Rate is degrees per second.
		transform.Rotate(axis, rate * Time.deltaTime);
	}

}
