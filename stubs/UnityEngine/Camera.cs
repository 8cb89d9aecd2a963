// Stands in for the Unity engine: a perspective camera that projects onto the screen; nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		const float fieldOfView = 60;

		public static Camera main {
			get { return Engine.Components<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}

		float tanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
		float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>Pixels from the bottom left, and the depth in front of the camera in z.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float x = v.x / (v.z * tanHalf * aspect), y = v.y / (v.z * tanHalf);
			return new Vector3((x + 1) / 2 * Screen.width, (y + 1) / 2 * Screen.height, v.z);
		}

		public Ray ScreenPointToRay(Vector3 p) {
			float x = (p.x / Screen.width * 2 - 1) * tanHalf * aspect, y = (p.y / Screen.height * 2 - 1) * tanHalf;
			return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
		}
	}

	public class AudioListener : Behaviour { }
}
