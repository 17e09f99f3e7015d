// Stand-in for UnityEngine's Physics: plain integration of bodies each fixed step (no solver), resting on the terrain,
// wheels, overlap enter/exit messages, and ray, sphere and overlap queries against the colliders' shapes.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public Vector3 impactForceSum { get { return relativeVelocity; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		const int IgnoreRaycast = 1 << 2;
		static readonly HashSet<long> ignored = new HashSet<long>();
		static Dictionary<long, (Collider, Collider)> touching = new Dictionary<long, (Collider, Collider)>();
		static readonly List<Collider> live = new List<Collider>();
		static int stamp;
		static float stampTime = -1;

		internal static void ResetState()
		{
			ignored.Clear();
			touching.Clear();
			Collider.all.Clear();
			Rigidbody.all.Clear();
			Terrain.active = null;
			stampTime = -1;
			AudioListener.volume = 1;
		}

		static long Key(Collider a, Collider b) { return a.id < b.id ? (long)a.id << 32 | (uint)b.id : (long)b.id << 32 | (uint)a.id; }

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (ignore) ignored.Add(Key(collider1, collider2)); else ignored.Remove(Key(collider1, collider2));
		}

		// ---- queries ----

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = ~IgnoreRaycast)
		{
			return Cast(origin, direction, 0, distance, layerMask, null, null, out hitInfo);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = ~IgnoreRaycast)
		{
			return Cast(ray.origin, ray.direction, 0, distance, layerMask, null, null, out hitInfo);
		}
		public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = ~IgnoreRaycast)
		{
			var l = new List<RaycastHit>();
			RaycastHit h;
			Cast(ray.origin, ray.direction, 0, distance, layerMask, null, l, out h);
			return l.ToArray();
		}
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = ~IgnoreRaycast)
		{
			return Cast(origin, direction, radius, distance, layerMask, null, null, out hitInfo);
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			var l = new List<Collider>();
			foreach (Collider k in Candidates())
			{
				if (!Fresh(k) || (layerMask & 1 << k.gameObject.layer) == 0) continue;
				if (!Near(k.min, k.max, position, position, radius)) continue;
				if (k.kind == 2 ? k.terrain && Over(k, position) && position.y - radius <= k.terrain.Height(position.x, position.z) : Dist(k, position) <= radius) l.Add(k);
			}
			return l.ToArray();
		}

		// Shapes are rebuilt once per physics step and once per frame for the queries made in it.
		static List<Collider> Candidates()
		{
			if (Time.time != stampTime) { stamp++; stampTime = Time.time; }
			return Collider.all;
		}
		static bool Fresh(Collider k)
		{
			if (k.stamp != stamp)
			{
				k.stamp = stamp;
				if (k.live = k.Live) k.Build();
			}
			return k.live && !k.dead;
		}

		// A ray (radius 0) or swept sphere; a shape holding the start is not hit, as in Unity. With skip set (a wheel's
		// ground probe) triggers and the skipped body's own colliders are left out.
		static bool Cast(Vector3 o, Vector3 d, float rad, float maxD, int mask, Rigidbody skip, List<RaycastHit> all, out RaycastHit best)
		{
			best = default(RaycastHit);
			d = d.normalized;
			if (d == Vector3.zero) return false;
			// Layer 2 is cleared from every mask here, so even an explicit mask that includes it
			// never hits that layer; in Unity only the default mask leaves the Ignore Raycast
			// layer out.
			mask &= ~IgnoreRaycast;
			bool got = false;
			Vector3 e = o + d * Mathf.Min(maxD, 1e5f), lo = Vector3.Min(o, e), hi = Vector3.Max(o, e);
			foreach (Collider k in Candidates())
			{
				if (!Fresh(k) || !Near(k.min, k.max, lo, hi, rad) || (mask & 1 << k.gameObject.layer) == 0 || skip != null && (k.isTrigger || k.body == skip)) continue;
				RaycastHit h;
				if (!Hit(k, o, d, rad, got ? best.distance : maxD, out h)) continue;
				if (all != null) all.Add(h);
				else { best = h; got = true; }
			}
			return got;
		}

		static bool Hit(Collider k, Vector3 o, Vector3 d, float rad, float maxD, out RaycastHit h)
		{
			h = new RaycastHit { collider = k };
			float t0 = 0, t1 = maxD;
			for (int i = 0; i < 3; i++)
			{
				float lo = k.min[i] - rad, hi = k.max[i] + rad;
				if (Mathf.Abs(d[i]) < 1e-7f) { if (o[i] < lo || o[i] > hi) return false; continue; }
				float ta = (lo - o[i]) / d[i], tb = (hi - o[i]) / d[i];
				if (ta > tb) { float s = ta; ta = tb; tb = s; }
				t0 = Mathf.Max(t0, ta); t1 = Mathf.Min(t1, tb);
				if (t0 > t1) return false;
			}
			if (k.kind == 2) return HitTerrain(k, o, d, rad, t0, t1, ref h);
			if (t0 == 0 && Dist(k, o) < rad) return false;
			float t = t0;
			for (int n = 0; n < 96; n++)
			{
				Vector3 p = o + d * t;
				float g = Dist(k, p) - rad;
				if (g < 1e-3f)
				{
					h.normal = Normal(k, p);
					h.point = p - h.normal * rad;
					h.distance = t;
					return true;
				}
				if ((t += g) > t1) return false;
			}
			return false;
		}

		static bool HitTerrain(Collider k, Vector3 o, Vector3 d, float rad, float t0, float t1, ref RaycastHit h)
		{
			Terrain tr = k.terrain;
			if (!tr) return false;
			TerrainData td = tr.terrainData;
			float flat = Mathf.Sqrt(d.x * d.x + d.z * d.z), cell = Mathf.Min(td.size.x, td.size.z) / (td.heightmapWidth - 1);
			float step = flat > 1e-4f ? Mathf.Max(cell * 0.5f / flat, 1e-3f) : t1 - t0 + 1;
			System.Func<float, float> f = t => { Vector3 p = o + d * t; return p.y - rad - tr.Height(p.x, p.z); };
			if (f(t0) < 0) return false;
			int n = System.Math.Min(Mathf.CeilToInt((t1 - t0) / step), 4096);
			for (int i = 1; i <= n; i++)
			{
				float ta = t0 + (t1 - t0) * (i - 1) / n, tb = t0 + (t1 - t0) * i / n;
				if (f(tb) <= 0)
				{
					for (int b = 0; b < 24; b++) { float m = (ta + tb) * 0.5f; if (f(m) <= 0) tb = m; else ta = m; }
					Vector3 p = o + d * tb;
					h.normal = tr.Normal(p.x, p.z);
					h.point = new Vector3(p.x, tr.Height(p.x, p.z), p.z);
					h.distance = tb;
					return true;
				}
			}
			return false;
		}

		// ---- shapes ----

		static Vector3 Axis(Collider k, int i) { return i == 0 ? k.ax : i == 1 ? k.ay : k.az; }

		static Vector3 Local(Collider k, Vector3 p)
		{
			p -= k.c;
			return new Vector3(Vector3.Dot(p, k.ax), Vector3.Dot(p, k.ay), Vector3.Dot(p, k.az));
		}

		static Vector3 OnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a;
			float l = ab.sqrMagnitude;
			return l < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
		}

		// Signed distance from a box or capsule surface.
		static float Dist(Collider k, Vector3 p)
		{
			if (k.kind == 1) return (p - OnSegment(k.a, k.b, p)).magnitude - k.r;
			Vector3 l = Local(k, p), q = Vector3.zero;
			float o = 0, m = float.MinValue;
			for (int i = 0; i < 3; i++)
			{
				q[i] = Mathf.Abs(l[i]) - k.h[i];
				if (q[i] > 0) o += q[i] * q[i];
				m = Mathf.Max(m, q[i]);
			}
			return o > 0 ? Mathf.Sqrt(o) : m;
		}

		static Vector3 Normal(Collider k, Vector3 p)
		{
			if (k.kind == 1) { Vector3 n = (p - OnSegment(k.a, k.b, p)).normalized; return n == Vector3.zero ? Vector3.up : n; }
			Vector3 l = Local(k, p), s = Vector3.zero;
			int best = 0;
			for (int i = 0; i < 3; i++)
			{
				float q = Mathf.Abs(l[i]) - k.h[i];
				if (q > 0) s += Axis(k, i) * (q * Mathf.Sign(l[i]));
				if (q > Mathf.Abs(l[best]) - k.h[best]) best = i;
			}
			return s == Vector3.zero ? Axis(k, best) * Mathf.Sign(l[best]) : s.normalized;
		}

		static bool Near(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, float pad)
		{
			return amin.x <= bmax.x + pad && bmin.x <= amax.x + pad && amin.y <= bmax.y + pad && bmin.y <= amax.y + pad && amin.z <= bmax.z + pad && bmin.z <= amax.z + pad;
		}

		static bool Over(Collider k, Vector3 p) { return p.x >= k.min.x && p.x <= k.max.x && p.z >= k.min.z && p.z <= k.max.z; }

		// The lowest points of a shape: a box's corners, a capsule's end spheres or a wheel's bottom.
		static int Lows(Collider k)
		{
			if (k is WheelCollider) { pts[0] = ((WheelCollider)k).Bottom; return 1; }
			if (k.kind == 1) { pts[0] = k.a - Vector3.up * k.r; pts[1] = k.b - Vector3.up * k.r; return 2; }
			for (int i = 0; i < 8; i++) pts[i] = k.c + k.ax * ((i & 1) == 0 ? k.h.x : -k.h.x) + k.ay * ((i & 2) == 0 ? k.h.y : -k.h.y) + k.az * ((i & 4) == 0 ? k.h.z : -k.h.z);
			return 8;
		}
		static readonly Vector3[] pts = new Vector3[8];

		// How far the shape reaches below the terrain (negative: clear of it).
		static float Depth(Collider ground, Collider k)
		{
			float d = float.MinValue;
			for (int i = Lows(k) - 1; i >= 0; i--)
				if (Over(ground, pts[i])) d = Mathf.Max(d, ground.terrain.Height(pts[i].x, pts[i].z) - pts[i].y);
			return d;
		}

		static bool Overlap(Collider x, Collider y)
		{
			if (x.kind == 2 || y.kind == 2)
			{
				Collider g = x.kind == 2 ? x : y, k = g == x ? y : x;
				return k.kind != 2 && g.terrain && Depth(g, k) > -0.02f;
			}
			if (x.kind == 0 && y.kind == 0) return Boxes(x, y);
			Collider cap = x.kind == 1 ? x : y, o = cap == x ? y : x;
			float lo = 0, hi = 1;
			for (int i = 0; i < 30 && cap.a != cap.b; i++)
			{
				float m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
				if (Dist(o, Vector3.Lerp(cap.a, cap.b, m1)) < Dist(o, Vector3.Lerp(cap.a, cap.b, m2))) hi = m2; else lo = m1;
			}
			return Dist(o, Vector3.Lerp(cap.a, cap.b, (lo + hi) * 0.5f)) <= cap.r;
		}

		// Separating axis test of two oriented boxes.
		static bool Boxes(Collider x, Collider y)
		{
			Vector3 t = y.c - x.c;
			for (int i = 0; i < 15; i++)
			{
				Vector3 l = i < 3 ? Axis(x, i) : i < 6 ? Axis(y, i - 3) : Vector3.Cross(Axis(x, (i - 6) / 3), Axis(y, (i - 6) % 3));
				if (l.sqrMagnitude < 1e-6f) continue;
				float rx = 0, ry = 0;
				for (int j = 0; j < 3; j++) { rx += x.h[j] * Mathf.Abs(Vector3.Dot(Axis(x, j), l)); ry += y.h[j] * Mathf.Abs(Vector3.Dot(Axis(y, j), l)); }
				if (Mathf.Abs(Vector3.Dot(t, l)) > rx + ry) return false;
			}
			return true;
		}

		// ---- the step ----

		internal static void Simulate(float dt)
		{
			Collider.all.RemoveAll(k => k.dead);
			Rigidbody.all.RemoveAll(b => b.dead);
			live.Clear();
			var grounds = new List<Collider>();
			foreach (Rigidbody rb in Rigidbody.all) rb.cols.Clear();
			stamp++;
			stampTime = Time.time;
			foreach (Collider k in Collider.all)
			{
				if (!Fresh(k)) continue;
				// Wheels only probe the ground below them, as in Unity: they touch and trigger nothing.
				if (!(k is WheelCollider)) live.Add(k);
				if (k.kind == 2 && k.terrain) grounds.Add(k);
				if ((k.body = k.attachedRigidbody) != null) k.body.cols.Add(k);
			}
			foreach (Rigidbody rb in Rigidbody.all)
				if (!rb.gameObject.asset && rb.gameObject.act) Move(rb, dt, grounds);
			Contacts();
		}

		static void Move(Rigidbody rb, float dt, List<Collider> grounds)
		{
			Vector3 acc = rb.force, tq = rb.torque;
			rb.force = rb.torque = Vector3.zero;
			rb.impact = rb.velocity;
			if (rb.isKinematic) return;
			Vector3 lo = Vector3.one * float.MaxValue, hi = -lo;
			var wheels = new List<WheelCollider>();
			foreach (Collider k in rb.cols)
			{
				if (k.isTrigger) continue;
				lo = Vector3.Min(lo, k.min); hi = Vector3.Max(hi, k.max);
				var w = k as WheelCollider;
				if (w == null) continue;
				RaycastHit h;
				w.grounded = Cast(w.transform.position, -w.transform.up, 0, w.radius + w.suspensionDistance + 0.01f, -1, rb, null, out h);
				w.hit = new WheelHit { point = h.point, normal = h.normal };
				if (w.grounded) wheels.Add(w);
			}
			// One scalar inertia comes from the squared diagonal of the body's collider bounds
			// over 12, where Unity computes a per-axis inertia tensor from the collider shapes;
			// bounds of 2 by 1 by 4 give (4 + 1 + 16) / 12 = 1.75.
			float m = rb.mass, inv = hi.x >= lo.x ? (hi - lo).sqrMagnitude / 12 : 0.25f;
			rb.inertia = Mathf.Max(inv, 0.01f);
			Vector3 com = rb.worldCenterOfMass;
			rb.velocity = (rb.velocity + (acc + (rb.useGravity ? gravity : Vector3.zero)) * dt) * Mathf.Clamp01(1 - rb.drag * dt);
			if (rb.freezeRotation) rb.angularVelocity = Vector3.zero;
			else
			{
				Vector3 av = (rb.angularVelocity + tq * dt) * Mathf.Clamp01(1 - rb.angularDrag * dt);
				rb.angularVelocity = av.magnitude > 7 ? av.normalized * 7 : av;
			}
			foreach (WheelCollider w in wheels)
			{
				// Drive, brake and sideways grip (a stiffness share of the slip) as one push at the wheel, at the height of
				// the centre of mass, up to the wheel's share of the weight.
				Vector3 up = w.transform.up, p = w.transform.position, fwd = Quaternion.AngleAxis(w.steerAngle, up) * w.transform.forward;
				p -= up * Vector3.Dot(p - com, up);
				Vector3 side = Vector3.Cross(up, fwd), r = p - com, pv = rb.PointVelocity(p), rn = rb.freezeRotation ? Vector3.zero : Vector3.Cross(r, side);
				float vf = Vector3.Dot(pv, fwd), n = wheels.Count, load = m * gravity.magnitude / n;
				// Only sidewaysFriction.stiffness is read, where Unity's wheel also works through
				// the slip and force values of its forward and sideways friction curves.
				Vector3 j = fwd * (w.motorTorque / w.radius * dt - Mathf.Sign(vf) * Mathf.Min(w.brakeTorque / w.radius * dt, Mathf.Abs(vf) * m / n))
					- side * (Vector3.Dot(pv, side) * Mathf.Clamp01(w.sidewaysFriction.stiffness) * m / (1 + rn.sqrMagnitude / rb.inertia));
				if (j.magnitude > load * dt) j = j.normalized * load * dt;
				rb.velocity += j / m;
				if (!rb.freezeRotation) rb.angularVelocity += Vector3.Cross(r, j) / (m * rb.inertia);
			}
			foreach (Collider k in rb.cols)
			{
				var w = k as WheelCollider;
				if (w != null) w.spin = Vector3.Dot(rb.PointVelocity(w.transform.position), w.transform.forward) / (2 * Mathf.PI * w.radius) * 60;
			}
			Transform t = rb.transform;
			Vector3 v = rb.impact = rb.velocity, wv = rb.angularVelocity;
			if (wv != Vector3.zero)
			{
				Quaternion q = Quaternion.AngleAxis(wv.magnitude * dt * Mathf.Rad2Deg, wv) * t.rotation;
				t.rotation = q;
				t.position = com + v * dt - q * rb.centerOfMass;
			}
			else t.position += v * dt;
			// Wheels on the ground tilt the body to the ground under them, as its springs would.
			if (wheels.Count > 0)
			{
				Vector3 n = Vector3.zero;
				foreach (WheelCollider w in wheels) n += w.hit.normal;
				t.rotation = Quaternion.FromToRotation(t.up, n) * t.rotation;
			}
			// Rest on the terrain: lift the lowest collider point onto it and drop the downward speed.
			float depth = 0;
			bool body = false;
			foreach (Collider k in rb.cols) k.Build();
			foreach (Collider k in rb.cols)
			{
				if (k.isTrigger) continue;
				foreach (Collider g in grounds)
				{
					float d = Depth(g, k);
					if (d > depth) depth = d;
					body |= d > -0.02f && !(k is WheelCollider);
				}
			}
			if (depth <= 0 && !body) return;
			t.position += Vector3.up * depth;
			foreach (Collider k in rb.cols) k.Build();
			if (v.y < 0) v.y = 0;
			if (body)
			{
				float s = Mathf.Sqrt(v.x * v.x + v.z * v.z), k = s > 0 ? Mathf.Max(0, 1 - 0.6f * gravity.magnitude * dt / s) : 0;
				v.x *= k; v.z *= k;
			}
			rb.velocity = v;
			rb.angularVelocity = Vector3.up * rb.angularVelocity.y;
		}

		// Trigger pairs are keyed by their colliders, collisions by their bodies with the bits flipped (a negative key).
		static void Contacts()
		{
			var now = new Dictionary<long, (Collider, Collider)>();
			live.Sort((p, q) => p.min.x.CompareTo(q.min.x));
			for (int i = 0; i < live.Count; i++)
			{
				Collider x = live[i];
				for (int j = i + 1; j < live.Count && live[j].min.x <= x.max.x + 0.02f; j++)
				{
					Collider y = live[j];
					if (x.body == y.body || !Near(x.min, x.max, y.min, y.max, 0.02f)) continue;
					bool trig = x.isTrigger || y.isTrigger;
					if (!trig && (x.body == null || x.body.isKinematic) && (y.body == null || y.body.isKinematic)) continue;
					long key = Key(x, y);
					if (ignored.Contains(key) || !Overlap(x, y)) continue;
					// As in Unity, a collision is reported once for each pair of bodies, however many of their colliders touch.
					if (!trig) key = ~Key(x.body ? x.body.cols[0] : x, y.body ? y.body.cols[0] : y);
					if (!now.ContainsKey(key)) now[key] = (x, y);
				}
			}
			var was = touching;
			touching = now;
			foreach (var e in was) if (!now.ContainsKey(e.Key)) Report(e.Key, e.Value, "Exit");
			foreach (var e in now) if (!was.ContainsKey(e.Key)) Report(e.Key, e.Value, "Enter");
		}

		static void Report(long key, (Collider a, Collider b) pair, string when)
		{
			// Only Enter and Exit messages come out of this stub; Unity also sends the Stay
			// messages on every step while a pair keeps touching.
			string what = (key < 0 ? "OnCollision" : "OnTrigger") + when;
			Send(pair.a, pair.b, what, key < 0);
			Send(pair.b, pair.a, what, key < 0);
		}

		static void Send(Collider self, Collider other, string what, bool collision)
		{
			if (!self || !other) return;
			object arg = other;
			if (collision)
				arg = new Collision { collider = other, relativeVelocity = (other.body ? other.body.impact : Vector3.zero) - (self.body ? self.body.impact : Vector3.zero) };
			GameObject g = self.gameObject;
			g.SendMessage(what, arg, SendMessageOptions.DontRequireReceiver);
			if (self.body && self.body.gameObject != g) self.body.gameObject.SendMessage(what, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
