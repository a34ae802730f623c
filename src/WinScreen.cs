using UnityEngine;

public class WinScreen : MonoBehaviour {
	
	private float _countdown;

	// Use this for initialization
	void Start () {
		// One-second guard so a held key from play does not skip the screen.
		_countdown = 1f;
	}
	
	// Update is called once per frame
	void Update () {
		_countdown -= Time.deltaTime;
		if (_countdown < 0f && (Input.anyKeyDown || Input.GetMouseButton(0))) {
			Application.LoadLevel("MainLevel");
		}
	}

}
