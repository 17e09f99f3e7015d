/*
 * A plain value type holding a terrain cell's height, 2D position and an isAdded flag.
 */
using UnityEngine;

public struct TerrainPathCell {
	public float heightAtCell;
	public Vector2 position;
	public bool isAdded;
}
