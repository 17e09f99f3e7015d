// Stand-in for UnityEngine's Transform: local pose, parent/child math, Translate, Rotate, LookAt, FindChild.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform par;
		internal readonly List<Transform> kids = new List<Transform>();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return par is null ? lp : par.TransformPoint(lp); }
			set { lp = par is null ? value : par.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return par is null ? lr : par.rotation * lr; }
			set { lr = par is null ? value : Quaternion.Inverse(par.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return par is null ? ls : Vector3.Scale(par.lossyScale, ls); } }
		/// <summary>
		/// Unity multiplies the parents' matrices, so a rotated child under a non-uniformly scaled
		/// parent gets shear there; this stub rebuilds from world position, rotation and
		/// lossyScale, which cannot hold shear, so the two differ in that case.
		/// </summary>
		public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(position, rotation, lossyScale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform parent
		{
			get { return par; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (!(par is null)) par.kids.Remove(this);
				par = value;
				if (!(value is null)) value.kids.Add(this);
				position = p;
				rotation = r;
				ls = value is null ? s : Div(s, value.lossyScale);
			}
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			p = lp + lr * Vector3.Scale(ls, p);
			return par is null ? p : par.TransformPoint(p);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (!(par is null)) p = par.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(lr) * (p - lp), ls);
		}

		static Vector3 Div(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		public void Translate(float x, float y, float z) { Translate(x, y, z, Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo)
		{
			var v = new Vector3(x, y, z);
			position += relativeTo == Space.World ? v : rotation * v;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) { lr = lr * Quaternion.Euler(xAngle, yAngle, zAngle); }

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
		}

		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string n in name.Split('/'))
			{
				Transform f = null;
				foreach (Transform k in t.kids) if (k.name == n) { f = k; break; }
				if ((t = f) is null) return null;
			}
			return t;
		}
	}
}
