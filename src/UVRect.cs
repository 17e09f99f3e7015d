using UnityEngine;

/// <summary>
/// A rectangle of the atlas in UV space, made from pixels counted from the atlas' top-left corner.
/// </summary>
public class UVRect {
	
	public Vector2 lowerLeftUV;
	public Vector2 uvDimensions;
	
	public UVRect(int x, int y, int width, int height, Vector2 textureSize){
		// UVs start at the bottom-left, so the row is flipped.
		lowerLeftUV = new Vector2(x/textureSize.x, 1 - (y + height)/textureSize.y);
		uvDimensions = new Vector2(width/textureSize.x, height/textureSize.y);
	}
}
