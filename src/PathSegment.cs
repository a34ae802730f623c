/*
 * A tile block whose tiles come from its PathDefinition, laid one row per FixedUpdate after
 * generate. An optional companion is dropped from 10 units above its cell. After Destroy, once
 * building is done, each step makes up to five tiles fall, oldest first.
 */
using UnityEngine;

public class PathSegment : TileBlock {

	public PathDefinition definition;
	public Transform[] prefabs;
	public Transform companionPrefab;
	public GameObject companion;
	private bool _destroyed;
	private bool _creating;
	private int _creatingZ;

	public PathSegment(Transform argCompanionPrefab, Transform[] argPrefabs, Vector3 argOrigin, int argWidth, int argHeight)
		: base(argOrigin, argWidth, argHeight) {
		prefabs = argPrefabs;
		companionPrefab = argCompanionPrefab;
		_destroyed = false;
		_creating = false;
	}

	public void generate() {
		_creating = true;
		_creatingZ = 0;
		if (companionPrefab != null) {
			companion = ((Transform) Object.Instantiate(companionPrefab,
			                                      localToWorld(definition.companionX, definition.companionY) + new Vector3(0f, 10f, 0f),
			                                      Quaternion.identity)).gameObject;
		}
	}

	public void Destroy() {
		_destroyed = true;
	}

	public void FixedUpdate() {
		if (_creating) {
			for (int i = 0 ; i < width ; i++) {
				TileDefinition tileDef = definition.getTileAt(i, _creatingZ);
				// Type 0 places nothing. Types 1 and 2 use prefabs[0] and prefabs[1].
				if (tileDef.type > PathDefinition.TILE_EMPTY) {
					placeTile(prefabs[tileDef.type - 1], i, _creatingZ, tileDef.color);
				}
			}
			_creatingZ++;
			if (_creatingZ == depth) {
				_creating = false;
			}
		} else if (_destroyed) {
			for (int i = 0 ; i < 5 ; i++) {
				if (tiles.Count > 0) {
					GameObject t = tiles[0];
					tiles.RemoveAt(0);
					t.GetComponent<FallingTile>().fall();
				}
			}
		}
	}

}
