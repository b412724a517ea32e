// Stands in for the Unity engine's objects, components and transforms: only the members that the
// scripts in src/ call, plus what the host needs to build a scene.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		internal virtual bool Alive => !destroyed;

		/// <summary>A destroyed object compares equal to null, as the scripts' null checks expect.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || !a.Alive, bNull = b is null || !b.Alive;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>A copy of the object with its components' field values, placed in the scene, then its Awake.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject, copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component c in source.components)
				if (!(c is Transform))
					copy.Attach(c.Clone());
			Host.Awake(copy);
			return copy as T;
		}

		/// <summary>Destroys a game object after t seconds of scaled time; the earliest time asked for stands.</summary>
		public static void Destroy(Object obj, float t = 0)
		{
			if (obj is GameObject go && go.Alive && Time.time + t < go.destroyAt)
				go.destroyAt = Time.time + t;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		/// <summary>Layer 2 is Unity's Ignore Raycast layer: rays pass through its colliders.</summary>
		public int layer;
		internal readonly List<Component> components = new List<Component>();
		internal bool awake;
		readonly bool inScene;
		internal float destroyAt = float.MaxValue;

		public Transform transform { get; }

		/// <summary>A new object in the loaded scene.</summary>
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			transform = Attach(new Transform());
			if (inScene)
				Host.objects.Add(this);
		}

		internal T Attach<T>(T c) where T : Component
		{
			c.gameObject = this;
			components.Add(c);
			if (inScene && c is BoxCollider box)
				Physics.colliders.Add(box);
			return c;
		}

		public static GameObject Find(string name) => Host.objects.Find(o => o.Alive && o.name == name);

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			Screen.constructing = true;
			T c;
			try { c = new T(); } finally { Screen.constructing = false; }
			Attach(c);
			if (awake)
				Host.Send(c, "Awake");
			return c;
		}

		public bool CompareTag(string tag) => this.tag == tag;
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		internal override bool Alive => gameObject != null && gameObject.Alive;
		internal Component Clone() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>Calls the named method of this script after time seconds of scaled time.</summary>
		public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));
	}

	/// <summary>Position and rotation, relative to a parent that the transform follows; scale is always one.</summary>
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		/// <summary>Setting the parent keeps the world position and rotation, as in Unity.</summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
			set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 localEulerAngles
		{
			get => localRotation.eulerAngles;
			set => localRotation = Quaternion.Euler(value);
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 point) => position + rotation * point;

		/// <summary>Turns by Euler angles in degrees about the transform's own axes.</summary>
		public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
	}
}
