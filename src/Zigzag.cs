/*
 * Lays a one-tile-wide path from the center column, sweeping to one edge and then across to the
 * other. At each edge it climbs rows, so the path moves forward.
 */
using UnityEngine;

public class Zigzag : TileBlock {

	public Transform prefab;

	public Zigzag(Transform argPrefab, Vector3 argOrigin, int argWidth, int argDepth)
		: base(argOrigin, argWidth, argDepth) {
		prefab = argPrefab;
	}

	public void generate() {
		int pos = (width - 1) / 2;
		int i = 0;
		bool d = true;
		bool inc = false;
		while (i < depth) {
			// After an edge, two more tiles stack in that column. The sweep then continues one row
			// further on.
			if (inc) {
				placeTile(prefab, pos, i, Color.gray);
				i++;
				if (i < depth) {
					placeTile(prefab, pos, i, Color.gray);
				}
				inc = false;
			} else {
				if (d) {
					pos++;
				} else {
					pos--;
				}
				placeTile(prefab, pos, i, Color.gray);
				if (pos == 0 || pos == width - 1) {
					inc = true;
					d = !d;
					i++;
				}
			}
		}
	}

}
