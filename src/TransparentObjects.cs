using UnityEngine;
using System.Collections.Generic;

public class TransparentObjects : MonoBehaviour {
	
	/// <summary>
	/// Keeps the renderer's original shared material and its current fade alpha so it can be
	/// restored.
	/// </summary>
	public class TransparentObject {
		public Material oldMaterial;
		public bool isTransparent;
		public float currentAlpha;
	}
	public Dictionary<Renderer, TransparentObject> objects;
	public SmoothFollow follow;
	public Shader transparentShader;
	public LayerMask layerMask;
	List<Renderer> removeList;

	// Use this for initialization
	void Start () {
		removeList = new List<Renderer>();
		objects = new Dictionary<Renderer, TransparentObject>();
	}
	
	// Update is called once per frame
	protected void Update () {
		if(follow.target == null) return;
			
		// Removals wait until the next frame because the dictionary cannot change during the
		// foreach below.
		for(int i = 0; i < removeList.Count; i++) {
			objects.Remove(removeList[i]);
		}
		removeList.Clear();
		
		foreach(KeyValuePair<Renderer, TransparentObject> temp in objects) {
			// Every entry starts as opaque, and only renderers hit again this frame fade out.
			temp.Value.isTransparent = false;
		}
		
		// Raycast from the camera to the target.
		RaycastHit[] hit = Physics.RaycastAll(Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f)), 100, layerMask);
		for(int i = 0; i < hit.Length; i++) {
			// Change materials of hit objects.
			foreach(Renderer r0 in hit[i].collider.GetComponentsInChildren<Renderer>()) {
				if(objects.ContainsKey(r0)) {
					objects[r0].isTransparent = true;
				} else {
					// Only renderers using the built-in Diffuse shader are faded. Others are
					// skipped.
					if(r0.sharedMaterial.shader != Shader.Find("Diffuse")) continue;
					TransparentObject t = new TransparentObject();
					t.oldMaterial = r0.sharedMaterial;
					t.isTransparent = true;
					t.currentAlpha = 1;
					
					// r0.material makes a per-renderer copy, so the shared material stays
					// untouched for restoring.
					r0.material.shader = transparentShader;
					r0.material.SetColor("_Color", new Color(1, 1, 1, t.currentAlpha));
					
					objects.Add(r0, t);
				}
			}
		}
		
		// Animate the objects in the dictionary.
		foreach(KeyValuePair<Renderer, TransparentObject> temp in objects) {
			// Alpha moves 2 per second between 0.2 and 1, so a full fade takes 0.4 s.
			temp.Value.currentAlpha = Mathf.Clamp(temp.Value.currentAlpha+Time.deltaTime*2*(temp.Value.isTransparent?-1:1), 0.2f, 1);
			
			if(temp.Value.currentAlpha >= 1 && temp.Value.isTransparent == false) {
				// Once fully opaque, the faded copy goes, the original shared material is put back
				// and the entry is queued for removal.
				Destroy(temp.Key.material);
				temp.Key.sharedMaterial = temp.Value.oldMaterial;
				removeList.Add(temp.Key);
			} else {
				temp.Key.material.SetColor("_Color", new Color(1, 1, 1, temp.Value.currentAlpha));
			}
		}
	}
}
