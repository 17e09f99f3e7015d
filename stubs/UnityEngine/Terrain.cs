// Stand-in for UnityEngine's Terrain and TerrainData: a heightmap (heights[z, x], 0..1 of size.y), alphamaps, trees; nothing is drawn.
using System;

namespace UnityEngine
{
	public struct TreeInstance
	{
		public Vector3 position;
		public float widthScale, heightScale;
		public Color color, lightmapColor;
		public int prototypeIndex;
	}

	public class TreePrototype { }
	public class SplatPrototype { }

	public class TerrainData : Object
	{
		internal float[,] heights = new float[33, 33];
		float[,,] alpha;
		int alphaRes = 16;
		public Vector3 size = new Vector3(2000, 600, 2000);
		public SplatPrototype[] splatPrototypes = new SplatPrototype[0];
		public TreePrototype[] treePrototypes = new TreePrototype[0];
		public TreeInstance[] treeInstances = new TreeInstance[0];

		/// <summary>
		/// Any value becomes the grid size and the old heights are dropped, where Unity rounds the
		/// resolution to a power of two plus one.
		/// </summary>
		public int heightmapResolution { get { return heights.GetLength(0); } set { heights = new float[value, value]; } }
		public int heightmapWidth { get { return heights.GetLength(1); } }
		public int heightmapHeight { get { return heights.GetLength(0); } }

		public float[,] GetHeights(int xBase, int yBase, int width, int height)
		{
			var r = new float[height, width];
			for (int z = 0; z < height; z++) for (int x = 0; x < width; x++) r[z, x] = heights[yBase + z, xBase + x];
			return r;
		}
		public void SetHeights(int xBase, int yBase, float[,] h)
		{
			int zn = Math.Min(h.GetLength(0), heightmapHeight - yBase), xn = Math.Min(h.GetLength(1), heightmapWidth - xBase);
			for (int z = 0; z < zn; z++) for (int x = 0; x < xn; x++) heights[yBase + z, xBase + x] = h[z, x];
		}

		public int alphamapResolution { get { return alphaRes; } set { alphaRes = value; alpha = null; } }
		float[,,] Alpha()
		{
			int n = Math.Max(1, splatPrototypes.Length);
			if (alpha == null || alpha.GetLength(2) != n)
			{
				alpha = new float[alphaRes, alphaRes, n];
				for (int z = 0; z < alphaRes; z++) for (int x = 0; x < alphaRes; x++) alpha[z, x, 0] = 1;
			}
			return alpha;
		}
		public float[,,] GetAlphamaps(int x, int y, int width, int height)
		{
			float[,,] a = Alpha();
			int n = a.GetLength(2);
			var r = new float[height, width, n];
			for (int j = 0; j < height; j++) for (int i = 0; i < width; i++) for (int k = 0; k < n; k++) r[j, i, k] = a[y + j, x + i, k];
			return r;
		}
		public void SetAlphamaps(int x, int y, float[,,] map)
		{
			float[,,] a = Alpha();
			int n = Math.Min(a.GetLength(2), map.GetLength(2));
			for (int j = 0; j < map.GetLength(0); j++) for (int i = 0; i < map.GetLength(1); i++) for (int k = 0; k < n; k++) a[y + j, x + i, k] = map[j, i, k];
		}

		public void RefreshPrototypes() { }
	}

	public class Terrain : Behaviour
	{
		internal static Terrain active;
		public TerrainData terrainData;

		// The first terrain of the scene, found again when the last one is gone.
		public static Terrain activeTerrain
		{
			get
			{
				if (!active)
				{
					var l = Engine.SceneObjects<Terrain>();
					active = l.Count > 0 ? l[0] : null;
				}
				return active;
			}
		}

		public void Flush() { }
		public void AddTreeInstance(TreeInstance instance)
		{
			TreeInstance[] t = terrainData.treeInstances;
			Array.Resize(ref t, t.Length + 1);
			t[t.Length - 1] = instance;
			terrainData.treeInstances = t;
		}

		// World height at a world x, z: bilinear between the heightmap samples, clamped to the edges.
		internal float Height(float x, float z)
		{
			TerrainData d = terrainData;
			Vector3 p = transform.position, s = d.size;
			int n = d.heightmapWidth - 1, m = d.heightmapHeight - 1;
			float fx = Mathf.Clamp01((x - p.x) / s.x) * n, fz = Mathf.Clamp01((z - p.z) / s.z) * m;
			int ix = Math.Min((int)fx, n - 1), iz = Math.Min((int)fz, m - 1);
			float tx = fx - ix, tz = fz - iz;
			float[,] h = d.heights;
			float a = h[iz, ix] + (h[iz, ix + 1] - h[iz, ix]) * tx, b = h[iz + 1, ix] + (h[iz + 1, ix + 1] - h[iz + 1, ix]) * tx;
			return p.y + (a + (b - a) * tz) * s.y;
		}
		internal Vector3 Normal(float x, float z)
		{
			float e = terrainData.size.x / (terrainData.heightmapWidth - 1);
			return new Vector3(Height(x - e, z) - Height(x + e, z), 2 * e, Height(x, z - e) - Height(x, z + e)).normalized;
		}
	}
}
