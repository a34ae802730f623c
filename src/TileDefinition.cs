/*
 * Pairs a tile type from PathDefinition's constants with its tint color.
 */
using UnityEngine;

public class TileDefinition {

	public int type;
	public Color color;

	public TileDefinition(int argType, Color argColor) {
		type = argType;
		color = argColor;
	}

}
