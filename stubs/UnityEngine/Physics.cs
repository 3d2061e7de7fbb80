// A stand-in for the Unity engine: 2D physics with axis-aligned boxes, bodies, triggers and rays.
using System.Collections.Generic;

namespace UnityEngine {

	public struct Bounds {
		public Vector3 center;
		public Vector3 size;
		internal Vector3 min { get { return center - size / 2; } }
		internal Vector3 max { get { return center + size / 2; } }
	}

	/// <summary>An axis-aligned box around the object's position.</summary>
	public class Collider2D : Component {
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;
		public bool isTrigger;

		public Bounds bounds {
			get {
				Vector3 p = transform.position;
				return new Bounds { center = new Vector3(p.x + offset.x, p.y + offset.y, p.z), size = size };
			}
		}
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;

		public Vector2 position {
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}
	}

	public struct Ray2D {
		public Vector2 origin;
		public Vector2 direction;
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public float distance;
	}

	public static class Physics2D {
		internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>The nearest box within distance, leaving out any that holds the origin.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) {
			// Unlike Unity, whose default settings let a ray hit a collider that holds its origin,
			// this stub skips such boxes; it also takes no layer mask and tests every collider.
			RaycastHit2D nearest = new RaycastHit2D();
			Vector2 d = direction.normalized;
			foreach (Collider2D c in Colliders()) {
				Bounds b = c.bounds;
				float near = 0, far = distance;
				bool inside = true;
				float[] o = { origin.x, origin.y }, dir = { d.x, d.y };
				float[] min = { b.min.x, b.min.y }, max = { b.max.x, b.max.y };
				for (int i = 0; i < 2 && near <= far; i++) {
					inside &= o[i] >= min[i] && o[i] <= max[i];
					if (dir[i] == 0) {
						far = o[i] < min[i] || o[i] > max[i] ? -1 : far;
						continue;
					}
					float t1 = (min[i] - o[i]) / dir[i], t2 = (max[i] - o[i]) / dir[i];
					near = Mathf.Max(near, Mathf.Min(t1, t2));
					far = Mathf.Min(far, Mathf.Max(t1, t2));
				}
				if (!inside && near <= far && (nearest.collider == null || near < nearest.distance)) {
					nearest.collider = c;
					nearest.distance = near;
				}
			}
			return nearest;
		}

		static List<Collider2D> Colliders() {
			return new List<Collider2D>(Object.FindObjectsOfType<Collider2D>());
		}

		/// <summary>Moves the bodies, then tells both sides of each trigger overlap that began or ended.</summary>
		internal static void Step() {
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) {
				body.position += body.velocity * Time.deltaTime;
			}
			List<Collider2D> all = Colliders();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider2D a = all[i], b = all[j];
					if ((a.isTrigger || b.isTrigger) && (a.GetComponent<Rigidbody2D>() != null
							|| b.GetComponent<Rigidbody2D>() != null) && Overlap(a.bounds, b.bounds)) {
						now.Add((a, b));
					}
				}
			}
			// Unity also sends OnTriggerStay2D each step while an overlap lasts; this stub sends
			// only enter and exit.
			foreach ((Collider2D a, Collider2D b) in contacts) {
				if (!now.Contains((a, b)) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy) {
					Tell(a, b, "OnTriggerExit2D");
				}
			}
			foreach ((Collider2D a, Collider2D b) in now) {
				if (!contacts.Contains((a, b))) {
					Tell(a, b, "OnTriggerEnter2D");
				}
			}
			contacts = now;
		}

		static bool Overlap(Bounds a, Bounds b) {
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
		}

		static void Tell(Collider2D a, Collider2D b, string message) {
			foreach (MonoBehaviour m in a.gameObject.GetComponents<MonoBehaviour>()) {
				Host.Send(m, message, b);
			}
			foreach (MonoBehaviour m in b.gameObject.GetComponents<MonoBehaviour>()) {
				Host.Send(m, message, a);
			}
		}
	}
}
