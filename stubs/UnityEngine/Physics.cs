// Stands in for the Unity engine: plain physics with axis-aligned boxes, no physics engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	internal struct Box {
		public Vector3 min, max;
		public Box(Vector3 center, Vector3 size) {
			Vector3 h = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) / 2;
			min = center - h;
			max = center + h;
		}
		public bool Overlaps(Box o) {
			for (int i = 0; i < 3; i++) {
				if (min[i] >= o.max[i] || max[i] <= o.min[i]) return false;
			}
			return true;
		}
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>
		/// The box ignores the transform's rotation, unlike Unity colliders, which turn with their
		/// object.
		/// </summary>
		internal virtual Box box { get { return new Box(transform.position, transform.lossyScale); } }
		internal bool live { get { return !destroyed && enabled && gameObject.live; } }

		// The object whose Rigidbody (on this object or an ancestor) or CharacterController (on this object) moves this collider, if any.
		internal GameObject body {
			get {
				if (GetComponent<CharacterController>()) return gameObject;
				for (Transform t = transform; t != null; t = t.parent) {
					if (t.GetComponent<Rigidbody>()) return t.gameObject;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
		internal override Box box {
			get {
				Vector3 s = transform.lossyScale;
				return new Box(transform.position + Vector3.Scale(center, s), Vector3.Scale(size, s));
			}
		}
	}

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

	public class ControllerColliderHit {
		public Collider collider;
		public Vector3 normal, moveDirection;
	}

	public class CharacterController : Collider {
		public float height = 2, radius = 0.5f;
		public CollisionFlags collisionFlags;
		public bool isGrounded { get { return (collisionFlags & CollisionFlags.Below) != 0; } }

		internal override Box box {
			get { return new Box(transform.position, new Vector3(radius * 2, height, radius * 2)); }
		}

		/// <summary>Moves axis by axis, stopping against solid boxes; each one touched gets OnControllerColliderHit.</summary>
		public CollisionFlags Move(Vector3 motion) {
			collisionFlags = CollisionFlags.None;
			var hits = new List<ControllerColliderHit>();
			var solids = Engine.Components<Collider>().Where(c => c.live && !c.isTrigger && c != this
				&& !c.transform.IsChildOf(transform) && !Physics.Ignored(c, this)).ToList();
			for (int axis = 0; axis < 3; axis++) {
				float d = motion[axis];
				if (d == 0) continue;
				Box b = box;
				Collider touched = null;
				foreach (Collider c in solids) {
					Box o = c.box;
					if (!Across(b, o, axis)) continue;
					if (d > 0 && b.max[axis] <= o.min[axis] + 1e-4f && b.max[axis] + d > o.min[axis]) {
						d = Math.Max(o.min[axis] - b.max[axis], 0);
						touched = c;
					} else if (d < 0 && b.min[axis] >= o.max[axis] - 1e-4f && b.min[axis] + d < o.max[axis]) {
						d = Math.Min(o.max[axis] - b.min[axis], 0);
						touched = c;
					}
				}
				Vector3 step = Vector3.zero;
				step[axis] = d;
				transform.position += step;
				if (touched != null) {
					collisionFlags |= axis != 1 ? CollisionFlags.Sides : motion[axis] < 0 ? CollisionFlags.Below : CollisionFlags.Above;
					Vector3 normal = Vector3.zero;
					normal[axis] = motion[axis] < 0 ? 1 : -1;
					hits.Add(new ControllerColliderHit { collider = touched, normal = normal, moveDirection = motion.normalized });
				}
			}
			foreach (ControllerColliderHit hit in hits) {
				Engine.Send(gameObject, "OnControllerColliderHit", hit);
			}
			return collisionFlags;
		}

		static bool Across(Box a, Box b, int axis) {
			for (int i = 0; i < 3; i++) {
				if (i != axis && (a.min[i] >= b.max[i] - 1e-4f || a.max[i] <= b.min[i] + 1e-4f)) return false;
			}
			return true;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity = true, isKinematic, freezeRotation;
		public CollisionDetectionMode collisionDetectionMode;

		public void AddForce(Vector3 force) { velocity += force * Time.deltaTime; }

		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier) {
			Vector3 from = position - new Vector3(0, upwardsModifier, 0);
			Vector3 d = transform.position - from;
			float falloff = 1 - Vector3.Distance(transform.position, position) / radius;
			if (falloff > 0) {
				velocity += d.normalized * force * falloff * Time.deltaTime;
			}
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.rigidbody; } }
	}

	public static class Physics {
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		static HashSet<Tuple<Collider, Collider>> ignored = new HashSet<Tuple<Collider, Collider>>();
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

		internal static void Clear() {
			touching.Clear();
			ignored.Clear();
		}

		public static void IgnoreCollision(Collider a, Collider b) {
			ignored.Add(Tuple.Create(a, b));
			ignored.Add(Tuple.Create(b, a));
		}
		internal static bool Ignored(Collider a, Collider b) { return ignored.Contains(Tuple.Create(a, b)); }

		static List<Collider> Live() { return Engine.Components<Collider>().Where(c => c.live).ToList(); }

		public static bool Raycast(Ray ray, out RaycastHit hit) {
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (Collider c in Live()) {
				if (c.gameObject.layer == 2) continue;
				Box b = c.box;
				// Starting enter at 0 means a ray that begins inside a box hits it at the ray's
				// own origin. Unity's Raycast does not report colliders that contain the ray's
				// start.
				float enter = 0, exit = float.MaxValue;
				for (int i = 0; i < 3 && enter <= exit; i++) {
					if (Math.Abs(ray.direction[i]) < 1e-8f) {
						if (ray.origin[i] < b.min[i] || ray.origin[i] > b.max[i]) enter = float.MaxValue;
						continue;
					}
					float t1 = (b.min[i] - ray.origin[i]) / ray.direction[i], t2 = (b.max[i] - ray.origin[i]) / ray.direction[i];
					enter = Math.Max(enter, Math.Min(t1, t2));
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (enter <= exit && enter < nearest) {
					nearest = enter;
					hit.collider = c;
					hit.point = ray.origin + ray.direction * enter;
				}
			}
			return hit.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			return Live().Where(c => {
				Box b = c.box;
				Vector3 nearest = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
				return (nearest - position).sqrMagnitude <= radius * radius;
			}).ToArray();
		}

		/// <summary>One physics step: bodies move, then trigger messages for the pairs that overlap.</summary>
		internal static void Step(float dt) {
			// Bodies move by velocity alone and pass through other colliders. No contacts are
			// resolved and no OnCollision messages are sent, unlike Unity's physics.
			foreach (Rigidbody r in Engine.Components<Rigidbody>()) {
				if (!r.isKinematic) {
					if (r.useGravity) r.velocity += gravity * dt;
					r.transform.position += r.velocity * dt;
				}
			}
			List<Collider> all = Live();
			var now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					if ((a.isTrigger || b.isTrigger) && (a.body != null || b.body != null) && a.box.Overlaps(b.box)) {
						now.Add(Tuple.Create(a, b));
					}
				}
			}
			foreach (var p in touching.Where(p => !now.Contains(p)).ToList()) {
				if (p.Item1.live && p.Item2.live) Message("OnTriggerExit", p);
			}
			foreach (var p in now) {
				if (!touching.Contains(p)) Message("OnTriggerEnter", p);
				if (p.Item1.live && p.Item2.live) Message("OnTriggerStay", p);
			}
			touching = now;
		}

		static void Message(string name, Tuple<Collider, Collider> p) {
			Engine.Send(p.Item1.gameObject, name, p.Item2);
			Engine.Send(p.Item2.gameObject, name, p.Item1);
		}
	}

	/// <summary>
	/// Joints hold no connection and drive nothing here, so a HingeJoint motor has no effect,
	/// unlike in Unity.
	/// </summary>
	public class Joint : Component { }

	public struct JointMotor {
		public float targetVelocity, force;
	}

	public class HingeJoint : Joint {
		public JointMotor motor;
	}

	public enum ConfigurableJointMotion { Locked, Limited, Free }

	public class ConfigurableJoint : Joint {
		public ConfigurableJointMotion zMotion = ConfigurableJointMotion.Free;
	}
}
