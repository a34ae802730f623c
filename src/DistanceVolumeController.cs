/*
 * Each physics step, sets one MusicManager channel's volume from the player's distance to target.
 * The channel is silent when there is no target.
 */
using UnityEngine;

public class DistanceVolumeController : MonoBehaviour {

	public int channel;
	public float minDistance;
	public float maxDistance;
	public Transform target;

	private MusicManager _musicManager;
	private Transform _player;
	
	void Start () {
		_musicManager = GetComponent<MusicManager>();
		_player = GameObject.FindGameObjectWithTag("Player").transform;
	}
	
	void FixedUpdate () {
		float vol;
		if (target == null) {
			vol = 0f;
		} else {
			float dist = (_player.position - target.position).magnitude;
			// Volume is full at minDistance or closer and zero at maxDistance or beyond. Halfway
			// between gives .5.
			vol = 1f - (dist - minDistance) / (maxDistance - minDistance);
			vol = Mathf.Min(Mathf.Max(vol, 0f), 1f);
		}
		_musicManager.setVolume(channel, vol);
	}

}
