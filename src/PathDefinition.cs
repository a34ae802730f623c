/*
 * Decides which tile goes in each cell of a segment's grid, using an ordered list of genes and one
 * companion cell. getTileAt checks the companion cell first, then the first matching gene, then
 * falls back to a blank center strip. mutate produces the definition for a new branch.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathDefinition {

	public int companionX;
	public int companionY;
	private const float REMOVE_PROBABILITY = .1f;
	private const float SPAWN_PROBABILITY = .5f;
	private const float ADD_PROBABILITY = .9f;
	private const float SHUFFLE_PROBABILITY = .2f;
	private const int STARTING_WIDTH = 5;
	public const int TILE_TYPES = 3;
	public const int TILE_EMPTY = 0;
	public const int TILE_BLANK = 1;
	private const int TILE_TREE = 2;

	private float _width;
	private float _height;
	private List<Gene> _genes;

	public PathDefinition(int argCompanionX, int argCompanionY, float argWidth, float argHeight) {
		_width = argWidth;
		_height = argHeight;
		companionX = argCompanionX;
		companionY = argCompanionY;
		_genes = new List<Gene>();
	}

	public float width {
		get {
			return _width;
		}
	}

	public float height {
		get {
			return _height;
		}
	}

	public TileDefinition getTileAt(int argX, int argY) {
		if (argX == companionX && argY == companionY) {
			return new TileDefinition(TILE_BLANK, Color.gray);
		}
		foreach (Gene g in _genes) {
			int gx = Mathf.Abs(g.x - argX);
			int gy = Mathf.Abs(g.y - argY);
			// A gene of width 1 covers columns x-1 to x+1. Earlier genes win overlaps, so list
			// order and the shuffle affect the result.
			if (gx <= g.width && gy <= g.height) {
				return new TileDefinition(g.type, g.color);
			}
		}
		// With width 9 the center is 4, so columns 2 to 6 are blank and the rest are empty. With
		// width 5, all columns are blank.
		if (Mathf.Abs(argX - (_width - 1f) / 2f) < 3f) {
			return new TileDefinition(TILE_BLANK, Color.gray);
		} else {
			return new TileDefinition(TILE_EMPTY, Color.gray);
		}
	}

	public PathDefinition mutate() {
		PathDefinition d = new PathDefinition(companionX, companionY, _width, _height);
		foreach (Gene g in _genes) {
			d._genes.Add(g.mutate());
		}
		// With no genes, the offspring gets one random gene. Otherwise each gene is dropped with
		// 10% chance, each survivor may spawn a mutated child, a new random gene is added with 90%
		// chance, and neighbors swap with 20% chance.
		if (d._genes.Count == 0) {
			d._genes.Add(new Gene(this));
		} else {
			int i = 0;
			while (i < d._genes.Count) {
				if (Random.value < REMOVE_PROBABILITY) {
					d._genes.RemoveAt(i);
				} else {
					i++;
				}
			}
			i = 0;
			// Count is reread on every pass, so children appended here can spawn children too.
			for (; i < d._genes.Count ; i++) {
				if (Random.value < SPAWN_PROBABILITY) {
					d._genes.Add(d._genes[i].mutate());
				}
			}
			if (Random.value < ADD_PROBABILITY) {
				d._genes.Add(new Gene(this));
			}
			i = 0;
			for (; i < d._genes.Count - 1 ; i++) {
				if (Random.value < SHUFFLE_PROBABILITY) {
					Gene g = d._genes[i];
					d._genes[i] = d._genes[i + 1];
					d._genes[i + 1] = g;
				}
			}
		}
		return d;
	}

	public void addGene(Gene argGene) {
		_genes.Add(argGene);
	}

}
