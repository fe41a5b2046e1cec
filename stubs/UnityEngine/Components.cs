// Stand-in for the Unity engine's components: the orthographic camera, the 2D colliders and
// rigid body, and the state-only SpriteRenderer, TextMesh and AudioSource (nothing is drawn or
// heard). Written from what the scripts in src/ call; not Unity's code.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;

		/// <summary>The camera on the active object tagged "MainCamera".</summary>
		public static Camera main => Engine.cameras.Find(c => c.gameObject.tag == "MainCamera" && c.gameObject.activeInHierarchy);

		float aspect => (float)Screen.width / Screen.height;

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));

		internal Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / (2 * orthographicSize * aspect) + 0.5f, (w.y - p.y) / (2 * orthographicSize) + 0.5f, w.z - p.z);
		}
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool enabled = true;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	/// <summary>A clip plays for its length (in real time, faster with pitch) unless it loops.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1, pitch = 1;
		internal float time;
		bool playing;

		public bool isPlaying => playing;

		public void Play()
		{
			time = 0;
			playing = clip != null;
		}

		public void Stop() { playing = false; time = 0; }
		public void Pause() => playing = false;

		internal void Advance(float seconds)
		{
			if (!playing) return;
			time += seconds * pitch;
			if (time >= clip.length)
			{
				if (loop) time -= clip.length;
				else Stop();
			}
		}
	}

	/// <summary>A non-kinematic body falls and moves by its velocity; a kinematic one moves only by its transform.</summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1;
		bool kinematic;

		public bool isKinematic
		{
			get => kinematic;
			set { kinematic = value; if (value) velocity = Vector2.zero; }
		}

		/// <summary>A force applied for one physics step, on a body of mass 1.</summary>
		public void AddForce(Vector2 force) => velocity = new Vector2(velocity.x + force.x * Engine.FrameTime, velocity.y + force.y * Engine.FrameTime);
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}
}
