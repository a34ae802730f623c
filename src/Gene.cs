/*
 * A rectangular patch in a PathDefinition: cells within width columns and height rows of (x, y)
 * take this gene's type and color. A new gene is random. mutate keeps the type and jitters size,
 * position and color within bounds.
 */
using UnityEngine;

public class Gene {

	private const int MAX_WIDTH = 1;
	private const int MAX_HEIGHT = 2;

	public int type;
	public int width;
	public int height;
	public int x;
	public int y;
	public PathDefinition pathDefinition;
	public Color color;

	public Gene(PathDefinition argPathDefinition) {
		pathDefinition = argPathDefinition;
		type = Random.Range(0, PathDefinition.TILE_TYPES);
		width = 1;
		height = 1;
		x = Random.Range(1, (int)pathDefinition.width);
		y = Random.Range(1, (int)pathDefinition.height);
		color = new Color(Random.value, Random.value, Random.value);
	}

	public Gene mutate() {
		Gene g = new Gene(pathDefinition);
		g.type = type;
		g.width = mutateAttribute(width, 1, 1, MAX_WIDTH);
		g.height = mutateAttribute(height, 1, 1, MAX_HEIGHT);
		// Position shifts by up to 2 either way and is clamped to the grid. For example, x = 0
		// with a roll of -2 stays 0.
		g.x = mutateAttribute(x, 2, 0, (int)pathDefinition.width - 1);
		g.y = mutateAttribute(y, 2, 0, (int)pathDefinition.height - 1);
		// Each channel can only rise, by less than .1, and is clamped at 1.
		g.color = new Color(Mathf.Min(Mathf.Max(color.r + Random.value * .1f, 0f), 1f),
		                    Mathf.Min(Mathf.Max(color.g + Random.value * .1f, 0f), 1f),
		                    Mathf.Min(Mathf.Max(color.b + Random.value * .1f, 0f), 1f));
		return g;
	}

	public Gene copy() {
		Gene g = new Gene(pathDefinition);
		g.type = type;
		g.width = width;
		g.height = height;
		g.x = x;
		g.y = y;
		return g;
	}

	private int mutateAttribute(int argOriginal, int range, int argMin, int argMax) {
		return Mathf.Min(Mathf.Max(argOriginal + Random.Range(-range, range + 1), argMin), argMax);
	}

}
