/*
 * Blends two lighting setups by how far the player is to the side of origin, unless locked. The
 * lights, background, fog and ambient color shift from the left values to the right values as the
 * player moves right.
 */
using UnityEngine;

public class DayNight : MonoBehaviour {

	public Light leftLight;
	public Color leftBackgroundColor;
	public Color leftAmbientColor;
	public Light rightLight;
	public Color rightBackgroundColor;
	public Color rightAmbientColor;
	public float margin;
	public Vector3 origin;
	public bool locked;

	private Camera _camera;
	private Transform _player;
	private float _lastFade;

	// Use this for initialization
	void Start () {
		_player = GameObject.FindGameObjectWithTag("Player").transform;
		_camera = GameObject.FindGameObjectWithTag("MainCamera").camera;
		locked = false;
		_lastFade = .5f;
	}
	
	// Update is called once per frame
	void Update () {
		if (!locked) {
			// Maps the x offset to the range 0 to 1, with origin at .5. For example, with margin
			// 10, x = origin.x + 5 gives .75.
			float fade = (_player.position.x - origin.x) / margin / 2f + .5f;
			fade = Mathf.Min(Mathf.Max(fade, 0f), 1f);
			// Eases toward the target, so the lights never jump.
			_lastFade = Mathf.Lerp(_lastFade, fade, Time.deltaTime * 2f);
			leftLight.intensity = 1f - _lastFade;
			rightLight.intensity = _lastFade;
			Color backgroundColor = Color.Lerp(leftBackgroundColor, rightBackgroundColor, _lastFade);
			_camera.backgroundColor = backgroundColor;
			RenderSettings.fogColor = backgroundColor;
			RenderSettings.ambientLight = Color.Lerp(leftAmbientColor, rightAmbientColor, _lastFade);
		}
	}
}
