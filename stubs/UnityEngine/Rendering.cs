// Stand-in for UnityEngine's rendering types (Renderer, Material, Shader, Texture2D, Light, particles, cloth, settings, Gizmos): they keep their values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField] Material shared;
		bool own;

		public Material sharedMaterial
		{
			// An unset material is created on first read from the Diffuse shader, where in Unity
			// an empty slot reads as null.
			get { return shared ?? (shared = new Material(Shader.Find("Diffuse"))); }
			set { shared = value; own = false; }
		}

		// The first read gives this renderer its own copy, as in Unity.
		public Material material
		{
			get { if (!own) { shared = new Material(sharedMaterial); own = true; } return shared; }
		}

		/// <summary>
		/// Always one material, where Unity gives one per material slot.
		/// </summary>
		public Material[] materials { get { return new Material[] { material }; } }
	}

	public class ParticleRenderer : Renderer { }

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class InteractiveCloth : Component
	{
		public bool enabled = true;
	}

	public class Shader : Object
	{
		static Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader s;
			// Any name yields a shader here, where Unity's Shader.Find gives null for a name it
			// has no shader for.
			if (!found.TryGetValue(name, out s)) found[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, Color> colors = new Dictionary<string, Color> { { "_Color", Color.white } };
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : new Color(0, 0, 0, 0); }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public bool HasProperty(string propertyName) { return colors.ContainsKey(propertyName) || textures.ContainsKey(propertyName); }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Vector2 GetTextureScale(string propertyName) { Vector2 v; return scales.TryGetValue(propertyName, out v) ? v : Vector2.one; }
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
		/// <summary>
		/// The offset is dropped in this stub; Unity keeps it on the material.
		/// </summary>
		public void SetTextureOffset(string propertyName, Vector2 offset) { }
	}

	public enum TextureFormat { ARGB32 }

	public enum FilterMode { Point, Bilinear }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public FilterMode filterMode = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; pixels = new Color[width * height]; }
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void Apply() { }
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1;
	}

	public static class RenderSettings
	{
		public static Material skybox;
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);
	}

	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

	public static class QualitySettings
	{
		public static QualityLevel currentLevel = QualityLevel.Good;
	}

	public static class Gizmos
	{
		public static Color color;
		public static Matrix4x4 matrix;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect) { }
	}
}
