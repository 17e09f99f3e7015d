using UnityEngine;

/// <summary>
/// One sprite of the sprite UI: a frame on screen showing the part of the atlas given by uvFrame.
/// clientTransform holds its position as (x, -y) and its scale; transform() applies them to frame.
/// </summary>
public class GUISprite {
	
	public class ClientTransform {
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
	}
	
	public ClientTransform clientTransform = new ClientTransform();
	public float width;
	public float height;
	public int depth;
	public UVRect uvFrame;
	public Color color = Color.white;
	public bool hidden;
	//position and scale are about the centre instead of the top-left corner
	public bool gameObjectOriginInCenter;
	//where it shows, in screen pixels from the top-left
	public Rect frame;
	
	public GUISprite(Rect frame, int depth, UVRect uvFrame){
		clientTransform.position = new Vector3(frame.x, -frame.y, 0);
		width = frame.width;
		height = frame.height;
		this.depth = depth;
		this.uvFrame = uvFrame;
		transform();
	}
	
	//apply a changed clientTransform, width or height
	public void transform(){
		Vector3 p = clientTransform.position;
		float w = width*clientTransform.localScale.x;
		float h = height*clientTransform.localScale.y;
		frame = gameObjectOriginInCenter ? new Rect(p.x - w*0.5f, -p.y - h*0.5f, w, h) : new Rect(p.x, -p.y, w, h);
	}
}
