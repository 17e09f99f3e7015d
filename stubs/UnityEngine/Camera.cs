// Stand-in for UnityEngine's Camera: Camera.main by the MainCamera tag, perspective rays from the pose, field of view and screen aspect.
namespace UnityEngine
{
	public enum RenderingPath { UsePlayerSettings = -1, Forward = 1, DeferredLighting = 2 }

	public class Camera : Behaviour
	{
		public float depth, fieldOfView = 60;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = g.GetComponent<Camera>();
					if (c && c.enabled) return c;
				}
				return null;
			}
		}

		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(new Vector3(position.x / Screen.width, position.y / Screen.height, 0)); }
		public Ray ViewportPointToRay(Vector3 position)
		{
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 d = new Vector3((2 * position.x - 1) * t * Screen.width / Screen.height, (2 * position.y - 1) * t, 1);
			return new Ray(transform.position, transform.rotation * d);
		}
	}
}
