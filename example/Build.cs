/*
 * Builds scene objects, cameras, colliders, clips and animated planes in code for the level
 * builders. Obj is the base that most of the other helpers call: it makes a named, tagged object
 * at a world position under an optional parent, and the other helpers then add components to it.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>Builds scene objects in code, where the engine would load them from scene and prefab files.</summary>
public static class Build {
	public static Vector3 V(float x, float y, float z = 0) { return new Vector3(x, y, z); }

	public static GameObject Obj(string name, Vector3 position = default, Transform parent = null, string tag = "Untagged") {
		var go = new GameObject(name) { tag = tag };
		go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>An object with a renderer that starts hidden, as meshes shown by the scripts do.</summary>
	public static GameObject Hidden<T>(string name, Transform parent) where T : Renderer {
		GameObject go = Obj(name, parent.position, parent);
		Add<T>(go).enabled = false;
		return go;
	}

	/// <summary>
	/// Reads the arguments as name and length pairs and reuses the object's Animation if it has
	/// one. For example, Clips(go, "intro", 10) adds a single 10-second clip called intro, and an
	/// odd count of arguments throws on the last name.
	/// </summary>
	public static Animation Clips(GameObject go, params object[] nameAndLength) {
		Animation anim = go.animation ?? go.AddComponent<Animation>();
		for (int i = 0; i < nameAndLength.Length; i += 2) {
			anim.AddClip(new AnimationClip((string)nameAndLength[i], Convert.ToSingle(nameAndLength[i + 1])));
		}
		return anim;
	}

	public static AudioClip Sound(string name, float length = 1) { return new AudioClip(name, length); }

	public static ParticleEmitter Particles(string name, Transform parent) {
		return Add<ParticleEmitter>(Obj(name, parent.position, parent));
	}

	public static Camera Cam(string name, Vector3 position, bool on, string tag = "Untagged") {
		GameObject go = Obj(name, position, null, tag);
		Add<AudioListener>(go).enabled = on;
		Camera cam = Add<Camera>(go);
		cam.enabled = on;
		return cam;
	}

	public static AnimationScript Plane(string name, Transform parent) {
		GameObject go = Obj(name, parent.position, parent);
		Add<MeshRenderer>(go);
		AnimationScript anim = Add<AnimationScript>(go);
		string[] names = { "Idle", "Walk", "Run", "Jump", "Fall" };
		// The five names become ten. The "_noHold" names sit at indices 0 to 4 and the "_Hold"
		// names at 5 to 9, so Walk_Hold is at index 6.
		string[] all = names.Select(n => n + "_noHold").Concat(names.Select(n => n + "_Hold")).ToArray();
		anim.frames = all.Select(n => new Texture { name = n }).ToArray();
		// Animation i gets the name at index i and a one-element array holding only i, which pairs
		// it with the texture at the same index.
		anim.animations = all.Select((n, i) => new AnimationScript.Animation(n, new[] { i }, 0.1f)).ToArray();
		return anim;
	}
}
