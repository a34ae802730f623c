/*
 * Builds a gray trapezoid of tiles from the first prefab; each row is one tile wider on both sides
 * than the row before.
 */
using UnityEngine;

public class Bridge : TileBlock {

	public Transform[] prefabs;

	public Bridge(Transform[] argPrefabs, Vector3 argOrigin, int argWidth, int argDepth)
		: base(argOrigin, argWidth, argDepth) {
		prefabs = argPrefabs;
	}

	public void generate() {
		for (int i = 0 ; i < depth ; i++) {
			for (int j = 0 ; j < width ; j++) {
				// Only columns strictly inside depth-1-i and width-depth+i get a tile. With width
				// 11 and depth 3, row 0 covers columns 3 to 7.
				if (j > depth - 1 - i && j < width - depth + i) {
					placeTile(prefabs[0], j, i, Color.gray);
				}
			}
		}
	}

}
