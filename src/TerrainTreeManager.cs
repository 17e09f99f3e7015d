/*
 * Gives terrain trees health and breaks them under damage. SetTrees must run before CheckTreeHit.
 * CheckTreeHit maps a world hit into the terrain's normalized coordinates and damages each living
 * destructible tree within the hit distance. Any tree that reaches 0 is replaced by a falling
 * broken-tree prefab, and the edited list is written back to the active terrain.
 */
using UnityEngine;

public class TerrainTreeManager : MonoBehaviour {
	
	private static TerrainTreeManager instance;
	public static TerrainTreeManager Instance {get{return instance;}}
	
	public float treeHealth = 30;
	public float distance = 1;
	
	/// <summary>
	/// Indexed by tree prototype index; true lets trees of that prototype take damage. It needs an
	/// entry for every prototype the trees use.
	/// </summary>
	public bool[] destructibleTrees;
	
	private TreeInstance[] trees;
	private float[] treeHealths;
	private float oneOverTSize;
	private float hitDistance;
	
	private void Awake() {
		instance = this;
	}
	
	/// <summary>
	/// Works on a copy of the tree list, so edits to it are written back only when a tree breaks.
	/// </summary>
	public void SetTrees(TreeInstance[] trees) {
		this.trees = (TreeInstance[])trees.Clone();
		print("Trees Set : " + this.trees.Length);
		
		treeHealths = new float[trees.Length];
		for(int i = 0; i < treeHealths.Length; i++) {
			treeHealths[i] = treeHealth;
		}
		
		// Tree positions are normalized 0–1 across the terrain, so the hit distance is scaled too:
		// distance 1 on a 500-unit-wide terrain gives 0.002.
		oneOverTSize = 1/Terrain.activeTerrain.terrainData.size.x;
		hitDistance = distance / Terrain.activeTerrain.terrainData.size.x;
	}
	
	public void CheckTreeHit(Vector3 position, float damage) {
		
		bool hitTree = false;
		
		position = Vector3.Scale(position, new Vector3(oneOverTSize, 0, 1/Terrain.activeTerrain.terrainData.size.z));
		
		for (int t = 0; t < trees.Length; t++) {
			// Broken trees keep health at or below 0 and are skipped, so each tree breaks only
			// once.
			if (treeHealths[t] > 0) {
				if (destructibleTrees[trees[t].prototypeIndex]) {
					if (Mathf.Abs(position.x - trees[t].position.x) < hitDistance) {
						if (Mathf.Abs(position.z - trees[t].position.z) < hitDistance) {
							treeHealths[t] -= damage;
							
							if (treeHealths[t] <= 0) {
								
								RaycastHit info;
								// Casts down from above the tree's world position against layer 9
								// to find the ground point for the broken tree.
								Physics.Raycast(Vector3.Scale(trees[t].position, Terrain.activeTerrain.terrainData.size) + Vector3.up * 10, Vector3.down, out info, 2000, (1<<9));
								
								GameObject brokentree = (GameObject)Instantiate(PrefabFactory.Instance.trees[trees[t].prototypeIndex], info.point, Quaternion.identity);
								
								brokentree.transform.localScale = Vector3.one * trees[t].heightScale;
								
								DestroyAfter destroyAfterComp = brokentree.AddComponent<DestroyAfter>();
								destroyAfterComp.delay = 8f;
								
								brokentree.rigidbody.AddForce(Random.Range(-2f, 2f), Random.Range(1,2f), Random.Range(-2f, 2f), ForceMode.VelocityChange);
								
								// A default TreeInstance takes the broken tree's slot, keeping
								// indices aligned with treeHealths.
								trees[t] = new TreeInstance();
								hitTree = true;
							}
						}
					}
				}
			}
		}
		
		if (hitTree) {
			Terrain.activeTerrain.terrainData.treeInstances = trees;
			Terrain.activeTerrain.terrainData.SetHeights(0, 0, new float[1,0]);
		}
	}
}
