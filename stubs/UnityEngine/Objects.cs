// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with the messages, coroutines and Invoke that Engine runs.
// Written from what the scripts in src/ call; not Unity's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		/// <summary>Removes the object at the end of the frame; a GameObject goes with its children.</summary>
		public static void Destroy(Object obj) => Engine.Destroy(obj);

		/// <summary>A destroyed object equals null.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, value);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		/// <summary>The active objects with that tag.</summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Engine.objects.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;
		internal readonly List<Engine.Routine> routines = new List<Engine.Routine>();

		/// <summary>Runs the named method of this script as a coroutine.</summary>
		public void StartCoroutine(string methodName) =>
			StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));

		/// <summary>Runs at once to the first yield, then one step a frame after Update.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy) return;
			var r = new Engine.Routine { body = routine, frame = Engine.frame };
			routines.Add(r);
			if (!routine.MoveNext()) routines.Remove(r);
		}

		/// <summary>Calls the named method after that much scaled time.</summary>
		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Call { target = this, method = methodName, due = Time.time + time });
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 local;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 localPosition { get => local; set => local = value; }

		/// <summary>World position: a child follows its parent's position.</summary>
		public Vector3 position
		{
			get => parentTransform == null ? local : parentTransform.position + local;
			set => local = parentTransform == null ? value : value - parentTransform.position;
		}

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public Vector3 right => rotation * Vector3.right;
		public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers);

		internal Vector3 lossyScale
		{
			get
			{
				Vector3 s = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
				return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
			}
		}

		/// <summary>The children, inactive ones too.</summary>
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}
}
