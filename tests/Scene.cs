using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job test builds its scene in code on a freshly reset stand-in and steps it at 60 frames a second.</summary>
public abstract class Scene {
	protected Scene() {
		Engine.Reset();
		MyGameManager.Reset();
	}

	protected static Vector3 V(float x, float y, float z = 0) { return new Vector3(x, y, z); }

	protected static GameObject Obj(string name, Vector3 position = default, Transform parent = null, string tag = "Untagged") {
		var go = new GameObject(name) { tag = tag };
		go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	protected static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	protected static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	protected static Animation Clips(GameObject go, params object[] nameAndLength) {
		Animation anim = go.animation ?? go.AddComponent<Animation>();
		for (int i = 0; i < nameAndLength.Length; i += 2) {
			anim.AddClip(new AnimationClip((string)nameAndLength[i], Convert.ToSingle(nameAndLength[i + 1])));
		}
		return anim;
	}

	protected static AudioClip Sound(float length = 1) { return new AudioClip("sound", length); }

	protected static void Frames(int count) {
		for (int i = 0; i < count; i++) {
			Engine.Step(1 / 60f);
		}
	}

	protected static void Run(float seconds) { Frames((int)Math.Round(seconds * 60)); }
}
