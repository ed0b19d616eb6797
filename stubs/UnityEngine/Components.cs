// Stand-in for Unity's engine: audio, animation, camera, collider, navigation and asset types.
using System.Collections.Generic;

namespace UnityEngine {
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip oneShot) { isPlaying = true; }
	}

	public class AudioListener : Behaviour {
		public static float volume = 1;
	}

	public class Animation : Behaviour {
		string playing;
		/// <summary>
		/// Play always returns true here, and IsPlaying stays true until another Play; in Unity a
		/// missing clip makes Play return false, and a clip stops playing when it ends.
		/// </summary>
		public bool Play(string animation) { playing = animation; return true; }
		public bool IsPlaying(string animation) { return playing == animation; }
	}

	public class Animator : Behaviour {
		public float speed = 1;
		readonly Dictionary<string, int> integers = new Dictionary<string, int>();
		public void SetInteger(string parameter, int value) { integers[parameter] = value; }
		public int GetInteger(string parameter) { return integers.TryGetValue(parameter, out int v) ? v : 0; }
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
	}

	public class Collider : Behaviour {
		public bool isTrigger;
		public float radius = 0.5f;
	}

	// Walks straight toward its destination each frame; there is no navigation mesh.
	public class NavMeshAgent : MonoBehaviour {
		public float speed = 3.5f;
		public Vector3 destination;
		public bool SetDestination(Vector3 target) { destination = target; return true; }
		void Update() { transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime); }
	}
}
