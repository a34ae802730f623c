using UnityEngine;

public class WordBalloon : MonoBehaviour {

	private float _countdown = 2f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Removes itself about two seconds after spawning.
		_countdown -= Time.deltaTime;
		if (_countdown < 0f) {
			Destroy(gameObject);
		}
	}

}
