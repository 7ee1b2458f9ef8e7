// Stand-in for Unity's engine: Object, GameObject, Component and Transform, the object model the
// game's scripts rely on (a destroyed object compares equal to null, Instantiate clones a hierarchy).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool IsAlive() { return !destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || !a.IsAlive();
			bool bNull = ReferenceEquals(b, null) || !b.IsAlive();
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && !IsAlive()); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// Only the name is returned here; Unity's ToString also appends the type in parentheses.
		/// </summary>
		public override string ToString() { return name; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, position, rotation, true);
		}
		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, Vector3.zero, Quaternion.identity, false);
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			// For a child object this keeps its whole root hierarchy; Unity warns that
			// DontDestroyOnLoad works only for root objects and does not apply it to a child.
			if (go != null) go.transform.root.gameObject.keptOnLoad = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return (Object[])result;
		}

		internal virtual void DestroyNow() { destroyed = true; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keptOnLoad;
		internal bool isPrefab;
		Transform ownTransform;

		/// <summary>
		/// Any string is accepted as a tag here; Unity throws for a tag not defined in the project,
		/// both when setting it and in FindGameObjectWithTag.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is accepted here; Unity allows only layers 0 to 31 and logs an error otherwise.
		/// </summary>
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			Attach(ownTransform);
			Engine.Register(this);
		}

		public Transform transform { get { return ownTransform; } }

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		internal T[] GetComponentsOnly<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach (Component c in components) if (!c.destroyed && c is T) found.Add(c as T);
			return found.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}
		static void Collect<T>(Transform t, List<T> found) where T : class
		{
			foreach (Component c in t.gameObject.components)
				if (!c.destroyed && c is T) found.Add(c as T);
			foreach (Transform child in t.children) Collect(child, found);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		/// <summary>Calls the named method, with the value when it takes one, on every component that has it.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// When no component has the method, nothing is reported here; Unity's SendMessage by
			// default logs an error that the message has no receiver.
			foreach (Component c in components.ToArray())
			{
				if (c.destroyed) continue;
				Engine.CallByName(c, methodName, value, true);
			}
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.tag == tag) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.tag == tag) found.Add(go);
			return found.ToArray();
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
			destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			if (transform.parentTransform != null) transform.parentTransform.children.Remove(transform);
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		internal override bool IsAlive() { return !destroyed && owner != null && !owner.destroyed; }

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } }

		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return owner.GetComponentsInChildren<T>(); }

		public Renderer renderer { get { return owner.renderer; } }
		public AudioSource audio { get { return owner.audio; } }

		internal override void DestroyNow()
		{
			destroyed = true;
			if (owner != null) owner.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] bool isEnabled = true;
		/// <summary>
		/// Changing enabled here calls no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public void Invoke(string methodName, float time) { Engine.ScheduleInvoke(this, methodName, time); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
	}

	public sealed class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// Like Unity, the world position, rotation and scale stay where they were.
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = value != null ? value.lossyScale : Vector3.one;
				localScale = new Vector3(Div(worldScale.x, parentScale.x), Div(worldScale.y, parentScale.y), Div(worldScale.z, parentScale.z));
			}
		}
		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
	/// <summary>
	/// The type given here is discarded and AddComponent adds nothing for it, unlike Unity, which
	/// adds the required component too.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
