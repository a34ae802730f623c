/*
 * Sets the global listener volume from the volume field, once, at start.
 */
using UnityEngine;

public class VolumeControl : MonoBehaviour {

	public float volume;
	
	void Start () {
		AudioListener.volume = volume;		
	}


}
