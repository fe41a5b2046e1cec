// Stand-in for the Unity engine's 2D physics: trigger messages between overlapping colliders,
// rigid bodies, OverlapPoint, OverlapCircle and Raycast, with layers and masks. Boxes ignore
// rotation. Written from what the scripts in src/ call; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int mask) => new LayerMask { value = mask };
	}

	public struct RaycastHit2D
	{
		public Vector2 point;
		public Collider2D collider;
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		static readonly bool[,] ignored = new bool[32, 32];
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignored[layer1, layer2] = ignore;
			ignored[layer2, layer1] = ignore;
		}

		internal static void Reset()
		{
			Array.Clear(ignored);
			touching.Clear();
		}

		static List<Collider2D> Active(int mask) =>
			Engine.colliders.FindAll(c => c.enabled && c.gameObject.activeInHierarchy && (mask & (1 << c.gameObject.layer)) != 0);

		/// <summary>World centre and half extents (x, y) or radius (x) of a collider.</summary>
		static (Vector3 centre, Vector2 half, bool circle) Shape(Collider2D c)
		{
			Vector3 s = c.transform.lossyScale;
			if (c is CircleCollider2D circle)
				return (c.transform.position, new Vector2(circle.radius * MathF.Max(MathF.Abs(s.x), MathF.Abs(s.y)), 0), true);
			Vector2 size = ((BoxCollider2D)c).size;
			return (c.transform.position, new Vector2(MathF.Abs(size.x * s.x) / 2, MathF.Abs(size.y * s.y) / 2), false);
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			var (ca, ha, circleA) = Shape(a);
			var (cb, hb, circleB) = Shape(b);
			if (circleA && circleB) return Sq(ca.x - cb.x) + Sq(ca.y - cb.y) <= Sq(ha.x + hb.x);
			if (!circleA && !circleB) return MathF.Abs(ca.x - cb.x) <= ha.x + hb.x && MathF.Abs(ca.y - cb.y) <= ha.y + hb.y;
			if (circleA) return CircleBox(ca, ha.x, cb, hb);
			return CircleBox(cb, hb.x, ca, ha);
		}

		static bool CircleBox(Vector3 c, float r, Vector3 box, Vector2 half)
		{
			float nx = Mathf.Clamp(c.x, box.x - half.x, box.x + half.x), ny = Mathf.Clamp(c.y, box.y - half.y, box.y + half.y);
			return Sq(c.x - nx) + Sq(c.y - ny) <= r * r;
		}

		static float Sq(float f) => f * f;

		/// <summary>
		/// Finds the overlapping pairs where at least one object has a Rigidbody2D and the layers meet,
		/// then sends OnTriggerEnter2D on the first frame of a contact and OnTriggerStay2D after, while
		/// both objects are still active.
		/// </summary>
		internal static void Step()
		{
			foreach (Rigidbody2D body in Engine.bodies)
			{
				if (body.isKinematic || !body.gameObject.activeInHierarchy) continue;
				body.velocity = new Vector2(body.velocity.x + gravity.x * body.gravityScale * Time.deltaTime, body.velocity.y + gravity.y * body.gravityScale * Time.deltaTime);
				body.transform.position += (Vector3)body.velocity * Time.deltaTime;
			}
			List<Collider2D> all = Active(-1);
			var withBody = new HashSet<Collider2D>(all.FindAll(c => c.GetComponent<Rigidbody2D>() != null));
			var now = new HashSet<(Collider2D, Collider2D)>();
			var contacts = new List<(Collider2D, Collider2D, bool)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || ignored[a.gameObject.layer, b.gameObject.layer]) continue;
					if (!withBody.Contains(a) && !withBody.Contains(b)) continue;
					if (!Overlap(a, b)) continue;
					now.Add((a, b));
					contacts.Add((a, b, touching.Contains((a, b))));
				}
			touching = now;
			// Every overlapping pair gets trigger messages here, whether or not either collider is
			// set as a trigger, and no collision response pushes the bodies apart. Unity sends
			// OnTrigger messages only where a trigger is involved and resolves other contacts
			// physically. Unity also sends OnTriggerExit2D when a contact ends, which this stub
			// never sends.
			foreach (var (a, b, stay) in contacts)
			{
				string message = stay ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				Engine.SendTrigger(a.gameObject, message, b);
				Engine.SendTrigger(b.gameObject, message, a);
			}
		}

		/// <summary>The collider that holds the point, the one with the lowest z when several do.</summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			Collider2D best = null;
			// All layers are searched here. Unity's OverlapPoint without a mask uses the default
			// raycast layers, which leave out Ignore Raycast.
			foreach (Collider2D c in Active(-1))
			{
				var (centre, half, circle) = Shape(c);
				bool inside = circle ? Sq(point.x - centre.x) + Sq(point.y - centre.y) <= half.x * half.x
					: MathF.Abs(point.x - centre.x) <= half.x && MathF.Abs(point.y - centre.y) <= half.y;
				if (inside && (best == null || centre.z < best.transform.position.z)) best = c;
			}
			return best;
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
		{
			foreach (Collider2D c in Active(layerMask))
			{
				var (centre, half, circle) = Shape(c);
				if (circle ? Sq(point.x - centre.x) + Sq(point.y - centre.y) <= Sq(radius + half.x) : CircleBox(point, radius, centre, half))
					return c;
			}
			return null;
		}

		/// <summary>The first collider in the mask along the ray; a ray that starts inside one hits at its origin.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Vector3 d = ((Vector3)direction).normalized;
			var hit = new RaycastHit2D();
			float nearest = float.MaxValue;
			foreach (Collider2D c in Active(layerMask))
			{
				var (centre, half, circle) = Shape(c);
				float t = circle ? RayCircle(origin, d, centre, half.x) : RayBox(origin, d, centre, half);
				if (t >= 0 && t <= distance && t < nearest)
				{
					nearest = t;
					hit = new RaycastHit2D { point = (Vector3)origin + d * t, collider = c };
				}
			}
			return hit;
		}

		static float RayCircle(Vector2 o, Vector3 d, Vector3 c, float r)
		{
			float fx = o.x - c.x, fy = o.y - c.y;
			float b = fx * d.x + fy * d.y, cc = fx * fx + fy * fy - r * r;
			if (cc <= 0) return 0;
			float disc = b * b - cc;
			return disc < 0 ? -1 : -b - MathF.Sqrt(disc);
		}

		static float RayBox(Vector2 o, Vector3 d, Vector3 c, Vector2 half)
		{
			float tMin = 0, tMax = float.MaxValue;
			float[] origin = { o.x, o.y }, dir = { d.x, d.y }, min = { c.x - half.x, c.y - half.y }, max = { c.x + half.x, c.y + half.y };
			for (int k = 0; k < 2; k++)
			{
				if (MathF.Abs(dir[k]) < 1e-6f)
				{
					if (origin[k] < min[k] || origin[k] > max[k]) return -1;
					continue;
				}
				float t1 = (min[k] - origin[k]) / dir[k], t2 = (max[k] - origin[k]) / dir[k];
				tMin = MathF.Max(tMin, MathF.Min(t1, t2));
				tMax = MathF.Min(tMax, MathF.Max(t1, t2));
			}
			return tMin <= tMax ? tMin : -1;
		}
	}
}
