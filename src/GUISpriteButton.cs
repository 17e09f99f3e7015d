using UnityEngine;

/// <summary>
/// A sprite that calls its action once the left mouse button is pressed and released over it.
/// It shows highlightedUVframe while the mouse is over it.
/// </summary>
public class GUISpriteButton : GUISprite {
	
	public delegate void ButtonAction(GUISpriteButton sender);
	
	public string name;
	public UVRect highlightedUVframe;
	public ButtonAction action;
	
	//uvFrame to go back to when the mouse leaves
	UVRect normalUVframe;
	
	public GUISpriteButton(Rect frame, int depth, UVRect uvFrame) : base(frame, depth, uvFrame){}
	
	//point in screen pixels from the top-left; hidden buttons take no clicks
	internal bool Under(Vector2 point){
		return !hidden && frame.Contains(point);
	}
	
	internal void Highlight(bool on){
		if (highlightedUVframe == null || on == (uvFrame == highlightedUVframe)) return;
		if (on) normalUVframe = uvFrame;
		uvFrame = on ? highlightedUVframe : normalUVframe;
	}
}
