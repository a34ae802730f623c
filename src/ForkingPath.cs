/*
 * Runs the forking path. It keeps a current segment and builds two mutated branches ahead of it.
 * When the player passes the fork, the branch taken becomes current, the other crumbles, and a new
 * fork is built. Carrying a companion through a fork recenters the lighting and arms the win for
 * the next advance. Falling below -20 loads Lose.
 */
using UnityEngine;

public class ForkingPath : MonoBehaviour {

	public int width;
	public int depth;
	public int companionX;
	public int companionY;
	public Transform[] prefabs;
	public Transform companionPrefab;
	public AudioClip shatterSound;

	private Transform _player;
	private PathSegment _currentPath;
	private PathSegment _leftPath;
	private PathSegment _rightPath;
	private PathSegment _fallingPath;
	private DistanceVolumeController _companionVolumeController;
	private Bridge _bridge;
	private DayNight _dayNight;
	private bool _timeChosen;
	private Companion _collectedCompanion;
	private bool _homeStretch;
	private WordBalloons _wordBalloons;

	void Start () {
		_wordBalloons = GetComponent<WordBalloons>();
		_player = GameObject.FindGameObjectWithTag("Player").transform;
		// Seeds the starting segment with three blank single-tile genes. They sit near the center
		// column, jittered by one cell, at rows of about 0, 3 and 6.
		_currentPath = new PathSegment(null, prefabs, Vector3.zero, width, depth);
		_currentPath.definition = new PathDefinition(companionX, companionY, width, depth);
		for (int i = 0 ; i < 3 ; i++) {
			Gene g = new Gene(_currentPath.definition);
			g.x = Random.Range(-1, 2) + (width - 1) / 2;
			g.y = Random.Range(-1, 2) + i * 3;
			g.width = 1;
			g.height = 1;
			g.type = PathDefinition.TILE_BLANK;
			_currentPath.definition.addGene(g);
		}
		_currentPath.generate();
		_companionVolumeController = GetComponent<DistanceVolumeController>();
		fork(true);
		_timeChosen = false;
		_dayNight = GetComponent<DayNight>();
		_homeStretch = false;
	}

	void fork(bool argZigzag) {
		// With width 5, pathOffset is 3 and middle is 2. The branches then start 3 rows past this
		// segment's end, centered 6 units to its left and right.
		int pathOffset = (int)((width + 1f) / 2f);
		int middle = (width - 1) / 2;
		// While a companion is carried, new branches spawn none.
		Transform cmp = _collectedCompanion != null ? null : companionPrefab;
		_leftPath = new PathSegment(cmp, prefabs, _currentPath.localToWorld(-pathOffset + middle, depth + pathOffset), width, depth);
		_leftPath.definition = _currentPath.definition.mutate();
		_leftPath.generate();
		_rightPath = new PathSegment(cmp, prefabs, _currentPath.localToWorld(pathOffset + middle, depth + pathOffset), width, depth);
		_rightPath.definition = _currentPath.definition.mutate();
		_rightPath.generate();
		// A zigzag connects the branches at start and while a companion is held. Otherwise the
		// connector is a bridge of width times two plus one.
		if (argZigzag) {
			Zigzag zigzag = new Zigzag(prefabs[0], _currentPath.localToWorld(middle, depth), width, pathOffset);
			zigzag.generate();
		} else {
			_bridge = new Bridge(prefabs, _currentPath.localToWorld(middle, depth), width * 2 + 1, pathOffset);
			_bridge.generate();
		}
	}

	void FixedUpdate () {
		if (_player.position.y < -20f) {
			Application.LoadLevel("Lose");
		} else if (_player.position.z > _leftPath.origin.z) {
			advance();
		}
		// Segments are plain classes, so their row building and crumbling advance only through
		// these calls.
		if (_fallingPath != null) {
			_fallingPath.FixedUpdate();
		}
		_currentPath.FixedUpdate();
		_leftPath.FixedUpdate();
		_rightPath.FixedUpdate();
		// Collection is noticed on the next step. The companions waiting on both new branches are
		// then removed, so only one is carried.
		if (_collectedCompanion == null && _currentPath.companion != null && _currentPath.companion.GetComponent<Companion>().collected) {
			_collectedCompanion = _currentPath.companion.GetComponent<Companion>();
			if (_collectedCompanion != null) {
				_collectedCompanion.forkingPath = this;
				setCompanionVolumeController();
				if (_leftPath.companion != null) {
					Destroy(_leftPath.companion);
					_leftPath.companion = null;
				}
				if (_rightPath.companion != null) {
					Destroy(_rightPath.companion);
					_rightPath.companion = null;
				}
			}
		}
	}

	public void onCompanionLost() {
		_collectedCompanion = null;
		setCompanionVolumeController();
		_homeStretch = false;
	}

	public void setCompanionVolumeController() {
		if (_collectedCompanion != null) {
			_companionVolumeController.target = _collectedCompanion.transform;
		} else if (_currentPath.companion == null) {
			_companionVolumeController.target = null;
		} else {
			_companionVolumeController.target = _currentPath.companion.transform;
		}
	}

	/// <summary>
	/// _currentPath must switch before fork, which places the branches relative to it. It must also
	/// switch before setCompanionVolumeController, which reads its companion.
	/// </summary>
	void advance() {
		if (_homeStretch) {
			Application.LoadLevel("Win");
			return;
		}
		// Being left of the current center means the left branch was taken. The other branch
		// crumbles, and _fallingPath keeps it updating so its tiles go on falling.
		if (_player.position.x < _currentPath.origin.x) {
			_currentPath = _leftPath;
			_rightPath.Destroy();
			_fallingPath = _rightPath;
			AudioSource.PlayClipAtPoint(shatterSound, _rightPath.origin);
		} else {
			_currentPath = _rightPath;
			_leftPath.Destroy();
			_fallingPath = _leftPath;
			AudioSource.PlayClipAtPoint(shatterSound, _leftPath.origin);
		}
		fork(_collectedCompanion != null);
		setCompanionVolumeController();
		if (_collectedCompanion != null) {
			_dayNight.origin = _currentPath.origin;
			_dayNight.locked = false;
			_homeStretch = true;
		}
		// The first advance freezes the lighting at the blend the player's chosen side produced.
		if (!_timeChosen) {
			_timeChosen = true;
			_dayNight.locked = true;
		}
	}

}
