/*
 * Base class for rectangular groups of tiles. It turns grid cells into world positions and
 * instantiates tiles, recording each one in tiles.
 */
using UnityEngine;
using System.Collections.Generic;

public class TileBlock {

	public const float TILE_SIZE = 2f;

	public int width;
	public int depth;
	public Vector3 origin;
	public List<GameObject> tiles;

	public TileBlock(Vector3 argOrigin, int argWidth, int argDepth) {
		origin = argOrigin;
		width = argWidth;
		depth = argDepth;
		tiles = new List<GameObject>();
	}

	public Vector3 localToWorld(int argX, int argZ) {
		// Columns are centered on origin, 2 units apart. With width 5, column 0 sits at x -4 and
		// column 4 at +4.
		return new Vector3((argX - (width - 1f) / 2f) * TILE_SIZE, 0f,
		                   argZ * TILE_SIZE) + origin;
	}

	public void placeTile(Transform argPrefab, int argX, int argZ, Color argColor) {
		GameObject t = ((Transform) Object.Instantiate(argPrefab,
		                                        localToWorld(argX, argZ),
		                                        Quaternion.identity * Quaternion.AngleAxis(Random.Range(0, 4) * 90, Vector3.up))).gameObject;
		// The tint is a quarter the given color and three quarters white.
		t.renderer.material.color = Color.Lerp(argColor, Color.white, .75f);
		tiles.Add(t);
	}

}
