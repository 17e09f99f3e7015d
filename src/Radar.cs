/*
 * Draws a minimap: a textured quad whose texture offset follows the active player, with sprite
 * blips for turrets, bases and added transforms. Activate sets the map texture, terrain size and
 * starting blips; Update then recentres the map and places each blip relative to the radar, hiding
 * those beyond a 72-pixel radius and dropping those whose transform is gone. Destroy removes every
 * blip sprite and its object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Radar : MonoBehaviour {

	private int sqrRadius;
	private int radius = 72;
	
	private Vector3 tSize;
	private Vector3 oneOverTSize;
	
	private Vector2 scale;
	private Vector2 oneOverScale;
	
	private List<RadarBlip> blips;
	
	void Start()
	{
		
		blips = new List<RadarBlip>();
		
		// Squared once so Update can compare against sqrMagnitude without a square root: 72 gives
		// 5184.
		sqrRadius = radius*radius;
		
		scale = renderer.material.GetTextureScale("_MainTex");
		
		renderer.enabled = false;
		
		oneOverScale = new Vector2(1f/scale.x,1f/scale.y);
		
		ChangeScale(0.5f);
		
	}
	 
	/// <summary>
	/// Update divides blip offsets by the scale through oneOverScale, so both are updated together.
	/// </summary>
	public void ChangeScale(float newScale)
	{
		scale = new Vector2(newScale,newScale);
		renderer.material.SetTextureScale("_MainTex", scale);
		
		
		oneOverScale = new Vector2(1f/scale.x,1f/scale.y);
	}
	
	public void Destroy()
	{
		
		for(int i = blips.Count-1;i>=0;i--)
		{
			if(blips[i].sprite != null)
				GUISpriteUI.instance.removeElement(blips[i].sprite);
			
			if(blips[i].transform != null)
			GameObject.Destroy(blips[i].transform.gameObject);
		}
		
		blips.Clear();
	}
	
	public void Deactivate()
	{
		renderer.enabled = false;
	}
	
	public void Activate(Texture2D texture)
	{
		// Reciprocals of the terrain size turn world positions into 0 to 1 map coordinates in
		// Update.
		tSize = Terrain.activeTerrain.terrainData.size;
		
		oneOverTSize = new Vector3(1f/tSize.x,1f/tSize.y,1f/tSize.z);
		
		renderer.material.SetTexture("_MainTex",texture);
		renderer.enabled = true;
		
		//reset position in case the screen has been updated
		transform.position = new Vector3(Screen.width-83,-83,0);
		
		GUISpriteUI.instance.addSprite(new Rect(Screen.width-87,79,7f,7f),new UVRect(308,158,7,7,GUISpriteUI.instance.textureSize),0);
	
		 Turret [] turrets = (Turret[])FindObjectsOfType(typeof(Turret));
		
		foreach(Turret t in turrets)
		{
			// Each team's sprite frame is picked by team number, 6 texture pixels apart for
			// turrets and 7 for bases below.
			GUISprite turretSprite = GUISpriteUI.instance.addSprite(new Rect(t.transform.position.x*scale.x,(tSize.z-t.transform.position.z)*scale.y,5,5),new UVRect(298,148+6*t.team,5,5,GUISpriteUI.instance.textureSize),0);
			
			RadarBlip rb = new RadarBlip();
			rb.sprite = turretSprite;
			rb.transform = t.transform;
			
			blips.Add(rb);
		}
		
		Base [] _bases = (Base [])FindObjectsOfType(typeof(Base));
		
		foreach(Base b in _bases)
		{
			GUISprite baseSprite = GUISpriteUI.instance.addSprite(new Rect(b.transform.position.x*scale.x,(tSize.z-b.transform.position.z)*scale.y,5,5),new UVRect( 316,147+7*b.team,8,6,GUISpriteUI.instance.textureSize ),0);
			
			RadarBlip rb = new RadarBlip();
			rb.sprite = baseSprite;
			rb.transform = b.transform;
			
			blips.Add(rb);
		}
		
	}
	
	public void AddBlip( Transform t, Rect spriteUV)
	{
		RadarBlip rb = new RadarBlip();
		rb.sprite = GUISpriteUI.instance.addSprite(new Rect(t.position.x,t.position.z,spriteUV.width,spriteUV.height),new UVRect((int)spriteUV.x,(int)spriteUV.y,(int)spriteUV.width,(int)spriteUV.height,GUISpriteUI.instance.textureSize),0);
		rb.transform = t;
		blips.Add(rb);
	}

	// Update is called once per frame
	void Update () {
		
		if(PlayerData.Instance.activePlayerTransform)
		{
			// Centres the window on the player: at half the terrain width with scale 0.5, 0.5 -
			// 0.25 gives an offset of 0.25, showing 0.25 to 0.75 of the map.
			float xOffset = PlayerData.Instance.activePlayerTransform.position.x * oneOverTSize.x - scale.x*0.5f;
			float yOffset = PlayerData.Instance.activePlayerTransform.position.z * oneOverTSize.z - scale.y*0.5f;
			
			renderer.material.SetTextureOffset("_MainTex",new Vector2(xOffset, yOffset));
			
			for(int i = blips.Count-1; i>=0;i--)
			{
				// Blips whose object has been destroyed are removed; going backwards keeps
				// RemoveAt from skipping entries.
				if(blips[i].transform == null)
				{
					if( blips[i].sprite != null)
					{
						GUISpriteUI.instance.removeSprite(blips[i].sprite);
						blips[i].sprite = null;
						blips[i] = null;
					}
					
					blips.RemoveAt(i);
					continue;
				}
				else
				if( blips[i].sprite.clientTransform == null)
				{
					continue;	
				}
				
				// Radar position plus the blip's map coordinate minus the player's, both scaled by
				// the radar's size over the texture scale, with half the sprite size subtracted in
				// x and added in y.
				Vector3 checkPos = transform.position - new Vector3(Mathf.Abs(transform.localScale.x)*oneOverScale.x*PlayerData.Instance.activePlayerTransform.position.x*oneOverTSize.x,Mathf.Abs(transform.localScale.z)*oneOverScale.y* PlayerData.Instance.activePlayerTransform.position.z*oneOverTSize.z) + new Vector3(blips[i].transform.position.x*oneOverTSize.x*Mathf.Abs(transform.localScale.x)*oneOverScale.x - blips[i].sprite.width*.5f,blips[i].transform.position.z*oneOverTSize.z*Mathf.Abs(transform.localScale.z)*oneOverScale.y + blips[i].sprite.height*.5f);
					
				// Blips beyond the radius from the radar centre are moved to the origin and made
				// fully transparent rather than removed.
				if( ( checkPos - transform.position ).sqrMagnitude > sqrRadius )
				{
					blips[i].sprite.clientTransform.position = new Vector3(0,0);
					blips[i].sprite.color = new Color(1f,1f,1f,0);
				}
				else
				{
					blips[i].sprite.clientTransform.position = checkPos;
					blips[i].sprite.color = new Color(1f,1f,1f,1);
				}
				
				blips[i].sprite.transform();
				
			
			}
			
		}
		
	}
}
