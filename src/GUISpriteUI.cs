using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The screen-space sprite layer every menu, HUD and message box is made of, all cut from one
/// texture atlas. Frames are screen pixels from the top-left; a lower depth is in front.
/// </summary>
public class GUISpriteUI : MonoBehaviour {
	
	public static GUISpriteUI instance;
	
	//atlas size in pixels
	public Vector2 textureSize = new Vector2(1024, 1024);
	
	//every sprite shown, buttons and 9-slice pieces included
	public List<GUISprite> elements = new List<GUISprite>();
	
	//button under the mouse when the left button went down
	GUISpriteButton pressed;
	
	void Awake(){
		instance = this;
	}
	
	//the camera on this object draws the UI
	public Camera getUICamera(){
		return camera;
	}
	
	public GUISprite addSprite(Rect frame, UVRect uv, int depth){
		return addSprite(new GUISprite(frame, depth, uv));
	}
	
	public GUISprite addSprite(GUISprite sprite){
		elements.Add(sprite);
		return sprite;
	}
	
	public GUISpriteButton addSpriteButton(Rect frame, int depth, UVRect uv){
		return (GUISpriteButton)addSprite(new GUISpriteButton(frame, depth, uv));
	}
	
	public GUI9SliceBox add9SliceBox(Rect atlasSource, Rect frame, int border, int depth){
		return new GUI9SliceBox(atlasSource, frame, border, depth);
	}
	
	public void removeElement(GUISprite sprite){
		removeSprite(sprite);
	}
	
	public void removeSprite(GUISprite sprite){
		elements.Remove(sprite);
	}
	
	//remove every element
	public void Reset(){
		elements.Clear();
	}
	
	void Update(){
		// The mouse has a bottom-left origin, frames a top-left one. The front-most visible button
		// under the mouse is highlighted.
		Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		GUISpriteButton over = null;
		foreach (GUISprite s in elements){
			GUISpriteButton b = s as GUISpriteButton;
			if (b != null && b.Under(mouse) && (over == null || b.depth < over.depth)) over = b;
		}
		foreach (GUISprite s in elements)
			if (s is GUISpriteButton) ((GUISpriteButton)s).Highlight(s == over);
		
		//a click is a press and a release over the same button; the action may change the elements
		if (Input.GetMouseButtonDown(0)) pressed = over;
		if (Input.GetMouseButtonUp(0)){
			if (over != null && over == pressed && over.action != null) over.action(over);
			pressed = null;
		}
	}
}
