// Stand-in for UnityEngine's GUIElement, GUIText, GUITexture and Font: keep their values; GUIText measures its rect from the font size and its lines.
using System;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum TextAlignment { Left, Center, Right }

	public class Font : Object
	{
		internal int size = 16;
		public Font(string name) { this.name = name; }
	}

	public class GUIElement : Behaviour { }

	public class GUIText : GUIElement
	{
		public string text = "";
		public Font font;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Vector2 pixelOffset;
		public float lineSpacing = 1;
		Material mat;

		public Material material
		{
			get { return mat ?? (mat = new Material(Shader.Find("GUI/Text Shader"))); }
			set { mat = value; }
		}

		// Screen pixels, bottom-left origin: size*0.5 per char of the longest line, size*1.15 per line, placed by the anchor.
		public Rect GetScreenRect()
		{
			string[] lines = text.Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			float size = font != null ? font.size : 16;
			float w = longest * size * 0.5f, h = lines.Length * lineSpacing * size * 1.15f;
			Vector3 p = transform.position;
			int a = (int)anchor;
			return new Rect(p.x * Screen.width + pixelOffset.x - w * (a % 3) * 0.5f, p.y * Screen.height + pixelOffset.y - h * (1 - a / 3 * 0.5f), w, h);
		}
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;
	}
}
