// Stand-in for the Unity engine (the host program, not rebuilt): only the members the game's code uses.
namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Quaternion {
		public float x, y, z;
		// Keeps the Euler angles as given; nothing here rotates.
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { x = x, y = y, z = z }; }
	}

	// Unity calls Start once and Update once a frame on a MonoBehaviour; here the caller does.
	public class MonoBehaviour {
	}
}
