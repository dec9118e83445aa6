// Stand-in for Unity's 2D physics: bodies moved in sub-steps, circle, box and edge colliders, contacts, triggers and Linecast.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float angularVelocity;
		internal Vector3? target;
		internal readonly HashSet<Collider2D> contacts = new HashSet<Collider2D>();
		public void MovePosition(Vector2 position) { target = position; }
	}

	public abstract class Collider2D : Behaviour {
		public bool isTrigger;
		// A local point of the shape in world space, flat on the plane of the 2D physics.
		internal Vector3 World(Vector2 local) {
			Vector3 s = transform.localScale;
			return Flat(transform.position + transform.rotation * new Vector3(local.x * s.x, local.y * s.y));
		}
		internal static Vector3 Flat(Vector3 v) => new Vector3(v.x, v.y);
		// The outline in world space as a polyline; closed shapes repeat their first point.
		internal abstract Vector3[] Outline();
		internal virtual bool Inside(Vector3 point) => false;

		internal Vector3 Closest(Vector3 p) {
			Vector3[] o = Outline();
			Vector3 best = o[0];
			for (int i = 0; i + 1 < o.Length; i++) {
				Vector3 a = o[i], ab = o[i + 1] - a;
				float len = Vector3.Dot(ab, ab);
				Vector3 q = a + ab * (len > 0 ? Mathf.Clamp(Vector3.Dot(p - a, ab) / len, 0, 1) : 0);
				if (Vector3.Distance(q, p) < Vector3.Distance(best, p)) best = q;
			}
			return best;
		}
		internal bool Overlaps(Vector3 center, float radius) => Inside(center) || Vector3.Distance(Closest(center), center) < radius;
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
		internal float WorldRadius => radius * Mathf.Max(Mathf.Abs(transform.localScale.x), Mathf.Abs(transform.localScale.y));
		internal override bool Inside(Vector3 point) => Vector3.Distance(Flat(transform.position), Flat(point)) < WorldRadius;
		internal override Vector3[] Outline() => Enumerable.Range(0, 25).Select(i => Flat(transform.position)
			+ new Vector3(Mathf.Cos(i * Mathf.PI / 12), Mathf.Sin(i * Mathf.PI / 12)) * WorldRadius).ToArray();
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
		internal override Vector3[] Outline() => new[] { (-1, -1), (1, -1), (1, 1), (-1, 1), (-1, -1) }
			.Select(c => World(new Vector2(c.Item1 * size.x / 2, c.Item2 * size.y / 2))).ToArray();
		internal override bool Inside(Vector3 point) {
			Vector3 local = transform.rotation.Inverse * (point - transform.position);
			Vector3 s = transform.localScale;
			return Mathf.Abs(local.x) < Mathf.Abs(size.x * s.x) / 2 && Mathf.Abs(local.y) < Mathf.Abs(size.y * s.y) / 2;
		}
	}

	public class EdgeCollider2D : Collider2D {
		public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
		internal override Vector3[] Outline() => points.Select(World).ToArray();
	}

	public struct ContactPoint2D {
		public Vector2 point, normal;
	}

	public class Collision2D {
		public Collider2D collider;
		public ContactPoint2D[] contacts;
		public GameObject gameObject => collider.gameObject;
	}

	public struct RaycastHit2D {
		public Vector2 point;
		public Collider2D collider;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class LayerMask {
		static readonly List<string> names = new List<string> { "Default" };
		public static int NameToLayer(string name) {
			if (!names.Contains(name)) names.Add(name);
			return names.IndexOf(name) == 0 ? 0 : names.IndexOf(name) + 7;
		}
	}

	public static class Physics2D {
		static Collider2D[] Colliders() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();

		internal static void Step() {
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) {
				if (body.destroyed) continue;
				Vector3 from = Collider2D.Flat(body.transform.position);
				Vector3 to = body.target ?? from + (Vector3)body.velocity * Time.fixedDeltaTime;
				body.target = null;
				CircleCollider2D circle = body.GetComponent<CircleCollider2D>();
				if (circle == null || !circle.enabled) { body.transform.position = to; continue; }
				float r = circle.WorldRadius;
				int steps = Math.Max(1, (int)Math.Ceiling(Vector3.Distance(from, to) / Mathf.Max(r, 0.02f)));
				Collider2D[] others = Colliders().Where(c => c.gameObject != body.gameObject).ToArray();
				List<Collider2D> hits = new List<Collider2D>();
				for (int i = 1; i <= steps && hits.Count == 0; i++) {
					body.transform.position = Vector3.Lerp(from, to, (float)i / steps);
					hits = others.Where(c => !c.isTrigger && !body.contacts.Contains(c) && c.Overlaps(body.transform.position, r)).ToList();
				}
				Vector3 center = body.transform.position;
				foreach (Collider2D other in hits) {
					Vector3 point = other.Closest(center), normal = (center - point).normalized;
					Collide(body.gameObject, other, point, normal);
					other.GetComponent<Rigidbody2D>()?.contacts.Add(circle);
					if (!other.destroyed) Collide(other.gameObject, circle, center - normal * r, -normal);
				}
				body.contacts.Clear();
				body.contacts.UnionWith(others.Where(c => !c.isTrigger && c.Overlaps(center, r)));
				foreach (Collider2D trigger in others.Where(c => c.isTrigger && c.Overlaps(center, r)))
					trigger.SendMessage("OnTriggerStay2D", circle, SendMessageOptions.DontRequireReceiver);
			}
		}

		static void Collide(GameObject receiver, Collider2D other, Vector3 point, Vector3 normal) {
			var collision = new Collision2D { collider = other, contacts = new[] { new ContactPoint2D { point = point, normal = normal } } };
			receiver.SendMessage("OnCollisionEnter2D", collision, SendMessageOptions.DontRequireReceiver);
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) {
			RaycastHit2D best = new RaycastHit2D();
			float bestT = float.MaxValue;
			Vector3 d = (Vector3)end - (Vector3)start;
			foreach (Collider2D c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0)) {
				Vector3[] o = c.Outline();
				for (int i = 0; i + 1 < o.Length; i++) {
					Vector3 e = o[i + 1] - o[i], w = o[i] - (Vector3)start;
					float den = d.x * e.y - d.y * e.x;
					if (Mathf.Abs(den) < 1e-9f) continue;
					float t = (w.x * e.y - w.y * e.x) / den, u = (w.x * d.y - w.y * d.x) / den;
					if (t >= 0 && t <= 1 && u >= 0 && u <= 1 && t < bestT) {
						bestT = t;
						best = new RaycastHit2D { point = (Vector3)start + d * t, collider = c };
					}
				}
			}
			return best;
		}
	}
}
