// Stand-in for UnityEngine's colliders: each keeps a world shape (box, capsule or terrain) rebuilt from its transform for Physics.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct JointSpring { public float spring, damper; }
	/// <summary>
	/// Only stiffness is kept; Unity's WheelFrictionCurve also has extremum and asymptote slip and
	/// value.
	/// </summary>
	public struct WheelFrictionCurve { public float stiffness; }
	/// <summary>
	/// Only point and normal are kept; Unity's WheelHit also carries the collider, force and
	/// forward and sideways slip.
	/// </summary>
	public struct WheelHit { public Vector3 point, normal; }

	public class Collider : Component
	{
		internal static readonly List<Collider> all = new List<Collider>();
		static int count;
		internal readonly int id = ++count;
		public bool enabled = true, isTrigger;
		// kind 0 box (c, axes, half size h), 1 capsule (segment a-b, radius r), 2 terrain; min/max the world box around it.
		internal int kind;
		internal Vector3 c, ax, ay, az, h, a, b, min, max;
		internal float r;
		internal Rigidbody body;
		internal Terrain terrain;

		public Collider() { all.Add(this); }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb) return rb;
				}
				return null;
			}
		}

		[System.NonSerialized] internal int stamp;
		internal bool live;
		internal bool Live { get { return !dead && enabled && gameObject.act && !gameObject.asset; } }
		internal virtual void Build() { }

		protected void Box(Vector3 center, Vector3 size)
		{
			Transform t = transform;
			Quaternion q = t.rotation;
			Vector3 s = Vector3.Scale(size, t.lossyScale) * 0.5f;
			kind = 0;
			c = t.TransformPoint(center);
			ax = q * Vector3.right; ay = q * Vector3.up; az = q * Vector3.forward;
			h = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			Vector3 e = new Vector3(Mathf.Abs(ax.x) * h.x + Mathf.Abs(ay.x) * h.y + Mathf.Abs(az.x) * h.z,
				Mathf.Abs(ax.y) * h.x + Mathf.Abs(ay.y) * h.y + Mathf.Abs(az.y) * h.z, Mathf.Abs(ax.z) * h.x + Mathf.Abs(ay.z) * h.y + Mathf.Abs(az.z) * h.z);
			min = c - e; max = c + e;
		}

		protected void Capsule(Vector3 p, Vector3 q, float radius)
		{
			kind = 1;
			a = transform.TransformPoint(p); b = p == q ? a : transform.TransformPoint(q); r = radius;
			Vector3 e = new Vector3(r, r, r);
			min = Vector3.Min(a, b) - e;
			max = Vector3.Max(a, b) + e;
		}

		protected float MaxScale(int skip)
		{
			Vector3 s = transform.lossyScale;
			float m = 0;
			for (int i = 0; i < 3; i++) if (i != skip) m = Mathf.Max(m, Mathf.Abs(s[i]));
			return m;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override void Build() { Box(center, size); }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		/// <summary>
		/// No center field here, so the sphere always sits on the transform's origin; Unity's can
		/// be offset by its center.
		/// </summary>
		internal override void Build() { Capsule(Vector3.zero, Vector3.zero, radius * MaxScale(-1)); }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2;
		// Along the local y axis, Unity's default direction.
		internal override void Build()
		{
			Vector3 d = Vector3.up * Mathf.Max(height * 0.5f - radius, 0);
			Capsule(center - d, center + d, radius * MaxScale(1));
		}
	}

	public class TerrainCollider : Collider
	{
		internal override void Build()
		{
			kind = 2;
			if (!terrain) terrain = GetComponent<Terrain>() ?? Terrain.activeTerrain;
			min = max = transform.position;
			if (terrain) max += terrain.terrainData.size;
		}
	}

	// A ray down from its centre finds the ground; Physics turns its torques into forces on the body.
	public class WheelCollider : Collider
	{
		public float radius = 0.5f, suspensionDistance = 0.1f, mass = 1, motorTorque, brakeTorque, steerAngle;
		public JointSpring suspensionSpring;
		public WheelFrictionCurve forwardFriction = new WheelFrictionCurve { stiffness = 1 }, sidewaysFriction = new WheelFrictionCurve { stiffness = 1 };
		internal float spin;
		internal bool grounded;
		internal WheelHit hit;

		public float rpm { get { return spin; } }
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = this.hit;
			return grounded;
		}
		internal override void Build() { Capsule(Vector3.zero, Vector3.zero, radius); }
		internal Vector3 Bottom { get { return transform.position - transform.up * radius; } }
	}
}
