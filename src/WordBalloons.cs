/*
 * Spawns the balloon prefab at the given index, two units above this object.
 */
using UnityEngine;

public class WordBalloons : MonoBehaviour {

	public Transform[] balloons;

	void Start () {
		
	}
	
	void Update () {

	}

	public void ShowBalloon(int argIndex) {
		Instantiate(balloons[argIndex], transform.position + new Vector3(0f, 2f, 0f), Quaternion.identity);
	}

}
