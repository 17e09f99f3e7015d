// Stand-in for UnityEngine's LayerMask: a bit mask of layers, and the project's layer names.
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", null, null, null, "Vehicles", "Ground", "GUITexts", "TopGUITexts" };
		public int value;

		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		public static int NameToLayer(string layerName) { return System.Array.IndexOf(names, layerName); }
	}
}
