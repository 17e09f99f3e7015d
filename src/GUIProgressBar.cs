using UnityEngine;

/// <summary>
/// Sizes its sprite to value (0 to 1) times the width of the frame.
/// </summary>
public class GUIProgressBar {
	
	GUISprite sprite;
	Rect frame;
	float barValue = 1;
	
	//the sprite is made by the caller, with its own depth and uv
	public GUIProgressBar(Rect frame, int depth, UVRect uv, GUISprite sprite){
		this.frame = frame;
		this.sprite = sprite;
	}
	
	public float value{
		get{return barValue;}
		set{
			barValue = value;
			sprite.width = value*frame.width;
			sprite.transform();
		}
	}
}
