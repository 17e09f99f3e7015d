// Stand-in for UnityEngine's Rigidbody: forces and torques gathered between physics steps, integrated by Physics.Simulate.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2 }
	public enum RigidbodyInterpolation { None }

	public class Rigidbody : Component
	{
		internal static readonly List<Rigidbody> all = new List<Rigidbody>();
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic, freezeRotation;
		public RigidbodyInterpolation interpolation;
		internal Vector3 force, torque, impact;
		internal float inertia = 1;
		internal readonly List<Collider> cols = new List<Collider>();

		public Rigidbody() { all.Add(this); }

		internal Vector3 worldCenterOfMass { get { return transform.position + transform.rotation * centerOfMass; } }

		// Everything is gathered as an acceleration-like change per second or an instant change of velocity.
		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Force) force += f / mass;
			else velocity += mode == ForceMode.Impulse ? f / mass : f;
		}
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
		public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force)
		{
			// Torque is divided by mass times one scalar inertia, set each step from the body's
			// bounds, where Unity divides by a per-axis inertia tensor.
			if (mode == ForceMode.Force) torque += t / (mass * inertia);
			else angularVelocity += mode == ForceMode.Impulse ? t / (mass * inertia) : t;
		}
		public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddTorque(new Vector3(x, y, z), mode); }
		public void AddForceAtPosition(Vector3 f, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(f, mode);
			AddTorque(Vector3.Cross(position - worldCenterOfMass, f), mode);
		}
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode = ForceMode.Force)
		{
			Vector3 c = worldCenterOfMass, d = c - (explosionPosition - Vector3.up * upwardsModifier);
			float dist = (c - explosionPosition).magnitude;
			if (explosionRadius > 0 && dist > explosionRadius) return;
			float k = explosionRadius > 0 ? 1 - dist / explosionRadius : 1;
			AddForce((d.sqrMagnitude > 1e-8f ? d.normalized : Vector3.up) * explosionForce * k, mode);
		}

		internal Vector3 PointVelocity(Vector3 p) { return velocity + Vector3.Cross(angularVelocity, p - worldCenterOfMass); }
	}
}
