using UnityEngine;

/// <summary>
/// A box of nine sprites cut from one atlas rectangle: the corners keep the border size, the edges
/// and the centre stretch to fill the frame.
/// </summary>
public class GUI9SliceBox {
	
	public bool visible = true;
	//corners, edges and centre, row by row
	public GUISprite[] sprites = new GUISprite[9];
	int border;
	Rect frame;
	
	public GUI9SliceBox(Rect source, Rect frame, int border, int depth){
		this.border = border;
		float[] c = Cut(source.x, source.width), r = Cut(source.y, source.height);
		for (int i = 0; i < 9; i++)
			sprites[i] = GUISpriteUI.instance.addSprite(frame, new UVRect((int)c[i%3], (int)r[i/3], (int)c[3+i%3], (int)r[3+i/3], GUISpriteUI.instance.textureSize), depth);
		NewPosRect(frame);
	}
	
	//starts of the three columns (or rows), then their sizes
	float[] Cut(float start, float size){
		return new float[]{start, start + border, start + size - border, border, size - 2*border, border};
	}
	
	public void NewPosRect(Rect frame){
		this.frame = frame;
		float[] c = Cut(frame.x, frame.width), r = Cut(frame.y, frame.height);
		for (int i = 0; i < 9; i++){
			sprites[i].clientTransform.position = new Vector3(c[i%3], -r[i/3], 0);
			sprites[i].width = c[3+i%3];
			sprites[i].height = r[3+i/3];
			sprites[i].transform();
		}
	}
	
	//y grows downward
	public void Move(Vector2 offset){
		NewPosRect(new Rect(frame.x + offset.x, frame.y + offset.y, frame.width, frame.height));
	}
	
	public void Visible(bool visible){
		this.visible = visible;
		foreach (GUISprite s in sprites) s.hidden = !visible;
	}
	
	public void NewColor(Color color){
		foreach (GUISprite s in sprites) s.color = color;
	}
	
	public void Remove(){
		foreach (GUISprite s in sprites) GUISpriteUI.instance.removeElement(s);
	}
}
