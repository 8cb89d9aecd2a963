// Stands in for the Unity engine: rendering, particles, meshes, animation and audio, kept as state that the scripts read back.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Texture : Object { }

	public class Material : Object {
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Texture mainTexture;

		internal Material Copy() {
			return new Material { name = name, mainTexture = mainTexture, colors = new Dictionary<string, Color>(colors), offsets = new Dictionary<string, Vector2>(offsets) };
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; offsets.TryGetValue(propertyName, out v); return v; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material shared;
		[System.NonSerialized] bool own;

		// Each renderer gets its own copy of a shared material on first use, as in the engine.
		public Material material {
			get {
				if (!own) {
					shared = shared != null ? shared.Copy() : new Material();
					own = true;
				}
				return shared;
			}
			set {
				shared = value;
				own = true;
			}
		}
	}

	public class MeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }

	public class LineRenderer : Renderer {
		Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
	}

	public class Light : Behaviour {
		float level = 1;
		public float intensity { get { return level; } set { level = Mathf.Clamp(value, 0, 8); } }
	}

	public class ParticleEmitter : Component {
		public bool emit = true;
		public Vector3 rndVelocity;
	}

	public class Mesh : Object {
		List<int[]> subMeshes = new List<int[]> { new int[0] };
		public Vector3[] normals = new Vector3[0];
		public int subMeshCount { get { return subMeshes.Count; } }
		public int[] GetTriangles(int submesh) { return (int[])subMeshes[submesh].Clone(); }
		public void SetTriangles(int[] triangles, int submesh) { subMeshes[submesh] = (int[])triangles.Clone(); }
	}

	public class MeshFilter : Component {
		public Mesh mesh = new Mesh();
	}

	public class AnimationClip : Object {
		public float length;
		public AnimationClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public class AnimationState {
		public float time, speed = 1, length;
		internal bool playing;
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	public class Animation : Behaviour {
		AnimationClip[] clips = new AnimationClip[0];
		[System.NonSerialized] Dictionary<string, AnimationState> states;

		public AnimationClip clip { get { return clips.FirstOrDefault(); } }

		/// <summary>Host side: adds a clip that the scripts can play by name.</summary>
		public void AddClip(AnimationClip clip) { clips = clips.Concat(new[] { clip }).ToArray(); states = null; }

		Dictionary<string, AnimationState> all {
			get { return states = states ?? clips.ToDictionary(c => c.name, c => new AnimationState { length = c.length }); }
		}
		public AnimationState this[string name] { get { AnimationState s; all.TryGetValue(name, out s); return s; } }

		public bool Play() { return Play(clip.name); }
		public bool Play(string name) {
			AnimationState state = this[name];
			if (state == null) return false;
			foreach (AnimationState other in all.Values.Where(s => s != state)) {
				other.playing = false;
				other.time = 0;
			}
			state.playing = true;
			return true;
		}
		/// <summary>
		/// Does nothing here, while Unity applies the current animation state to the object at
		/// once.
		/// </summary>
		public void Sample() { }

		internal void Advance(float dt) {
			foreach (AnimationState s in all.Values.Where(s => s.playing)) {
				s.time += dt * s.speed;
			}
		}
	}

	public class AudioClip : Object {
		public float length;
		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		float level = 1;
		public float pitch = 1, minDistance = 1, maxDistance = 500;
		public bool loop, playOnAwake = true;
		[System.NonSerialized] bool playing;
		[System.NonSerialized] float played;

		public float volume { get { return level; } set { level = Mathf.Clamp(value, 0, 1); } }
		public bool isPlaying { get { return playing && clip != null && (loop || played < clip.length); } }
		public void Play() {
			playing = true;
			played = 0;
		}
		internal override void Wake() {
			if (playOnAwake && clip != null) {
				Play();
			}
		}
		internal void Advance(float dt) { played += dt; }
	}
}
