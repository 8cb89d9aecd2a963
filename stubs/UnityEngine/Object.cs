// Stands in for the Unity engine: objects, game objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) {
			if (!Alive(a) || !Alive(b)) {
				return !Alive(a) && !Alive(b);
			}
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) {
			if (!obj) {
				return;
			}
			if (obj is Transform) {
				Console.Error.WriteLine("Destroying the transform component is not allowed.");
				return;
			}
			Engine.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			// Original is cast to GameObject, so passing a component throws an
			// InvalidCastException in this stub. Unity instead clones that component's whole game
			// object and returns the copied component.
			GameObject copy = Clone((GameObject)original, map);
			foreach (var pair in map) {
				if (pair.Key is Component) {
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			copy.name = original.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			foreach (Behaviour b in copy.GetComponentsInChildren<Behaviour>()) {
				Engine.AwakeNow(b);
			}
			return copy;
		}

		static GameObject Clone(GameObject src, Dictionary<Object, Object> map) {
			var go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelf = src.activeSelf;
			map[src] = go;
			foreach (Component c in src.components) {
				Component n = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = n;
				if (!(c is Transform)) {
					go.Attach(n);
				}
			}
			foreach (Transform child in src.transform) {
				GameObject cc = Clone(child.gameObject, map);
				cc.transform.parentT = go.transform;
				go.transform.children.Add(cc.transform);
			}
			return go;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Every instance field is copied here, private ones included, unless it is
					// marked NonSerialized. Unity's Instantiate carries over only serialized
					// fields, so in a Unity clone private fields without SerializeField start at
					// their defaults.
					if (!f.IsDefined(typeof(NonSerializedAttribute))) {
						f.SetValue(to, MapValue(f.GetValue(from), map));
					}
				}
			}
		}

		static object MapValue(object v, Dictionary<Object, Object> map) {
			if (v is Object && map.ContainsKey((Object)v)) {
				return map[(Object)v];
			}
			if (v is Array) {
				var a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) {
					a.SetValue(MapValue(a.GetValue(i), map), i);
				}
				return a;
			}
			return v;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool asset;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			Attach(new Transform());
		}

		public bool active {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.active); }
			set { activeSelf = value; }
		}
		internal bool live { get { return !destroyed && !asset && active; } }

		internal void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour) {
				Engine.behaviours.Add((MonoBehaviour)c);
			}
		}

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(o => o.live && o.name == name);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Engine.TypeNamed(className)); }
		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(r.type) == null) {
					AddComponent(r.type);
				}
			}
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is Behaviour) {
				Engine.AwakeNow((Behaviour)c);
			}
			return c;
		}

		public Component GetComponent(Type type) {
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}
		public Component GetComponent(string type) { return GetComponent(Engine.TypeNamed(type)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T[] GetComponentsInChildren<T>() where T : Component {
			var found = new List<T>(components.OfType<T>().Where(c => !c.destroyed));
			foreach (Transform child in transform) {
				if (child.gameObject.active) {
					found.AddRange(child.gameObject.GetComponentsInChildren<T>());
				}
			}
			return found.ToArray();
		}

		/// <summary>
		/// The options argument is ignored in this stub. In Unity, RequireReceiver logs an error
		/// when no component handles the message.
		/// </summary>
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null); }

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }
	}

	public class Component : Object {
		[NonSerialized] internal GameObject gameObjectRef;
		public GameObject gameObject { get { return gameObjectRef; } internal set { gameObjectRef = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Camera camera { get { return gameObject.camera; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public HingeJoint hingeJoint { get { return gameObject.hingeJoint; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
		[NonSerialized] internal bool awoken;
		internal virtual void Wake() { }
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool started;
		internal override void Wake() { Engine.Call(this, "Awake", null); }

		/// <summary>
		/// Returns nothing in this stub, unlike Unity, which returns a Coroutine that can be
		/// yielded on or stopped.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) {
			var c = new Engine.Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			Engine.Resume(c);
		}
	}

	public class Transform : Component, IEnumerable {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return parentT; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentT != null) {
					parentT.children.Remove(this);
				}
				parentT = value;
				if (value != null) {
					value.children.Add(this);
				}
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get { return parentT != null ? parentT.TransformPoint(localPosition) : localPosition; }
			set { localPosition = parentT != null ? parentT.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation {
			get { return parentT != null ? parentT.rotation * localRotation : localRotation; }
			set { localRotation = parentT != null ? Quaternion.Inverse(parentT.rotation) * value : value; }
		}
		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}
		internal Vector3 lossyScale { get { return parentT != null ? Vector3.Scale(parentT.lossyScale, localScale) : localScale; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentT != null ? parentT.TransformPoint(local) : local;
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 local = Quaternion.Inverse(localRotation) * ((parentT != null ? parentT.InverseTransformPoint(p) : p) - localPosition);
			return new Vector3(Divide(local.x, localScale.x), Divide(local.y, localScale.y), Divide(local.z, localScale.z));
		}
		static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		internal bool IsChildOf(Transform other) {
			return this == other || parentT != null && parentT.IsChildOf(other);
		}
		public void LookAt(Transform target) {
			Vector3 d = target.position - position;
			if (d.sqrMagnitude > 1e-10f) {
				rotation = Quaternion.LookRotation(d);
			}
		}
	}
}
