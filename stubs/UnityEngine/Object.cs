// Plain stand-in for the Unity engine: objects, components and the transform hierarchy.
// Written from the callers in src/; it lets the scripts run, it renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		[NonSerialized] internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Alive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		// A destroyed object is false and equals null, as in the engine
		public static implicit operator bool(Object o)
		{
			return Alive(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (!Alive(a) && !Alive(b)) return true;
			return false;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return o is Object && this == (Object)o;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		// An asset such as a mesh
		public static Object Instantiate(Object original)
		{
			// MemberwiseClone makes a shallow copy, so a GameObject cloned here would share its
			// component list and transform with the original, whereas Unity's Instantiate copies
			// the object with its components and children.
			return (Object)original.MemberwiseClone();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject passes this cast and any other Object throws InvalidCastException,
			// while Unity also accepts a component, clones its object and returns the copied
			// component.
			return Engine.Clone((GameObject)original, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0);
		}

		// Acts at the end of the frame, or after the delay in scaled time
		public static void Destroy(Object obj, float t)
		{
			Engine.destroyQueue.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true;
		internal bool isPrefab;
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			active = value;
			if (value) Engine.AwakeTree(this);
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		// Active scene objects only
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
			{
				if (go.name == name && !go.destroyed && go.activeInHierarchy) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		// This object and its active children
		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			Collect(transform, type, found);
			return found.ToArray();
		}

		static void Collect(Transform t, Type type, List<Component> found)
		{
			if (!t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			foreach (Transform child in t.children) Collect(child, type, found);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		internal bool Runs
		{
			get { return awoken && enabled && !destroyed && gameObject.activeInHierarchy; }
		}

		// Runs to the first yield now, then on from the frames
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Coroutine c = new Engine.Coroutine { owner = this, routine = routine };
			if (Engine.Step(c)) Engine.coroutines.Add(c);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Engine.invokes.Add(new Engine.Invoke { owner = this, method = m, at = Time.time + time, every = repeatRate });
		}

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			// Only the parent link changes and the local values are kept, so the world position,
			// rotation and scale follow the new parent; Unity's parent setter instead keeps the
			// world values and recomputes the local ones.
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform FindChild(string name)
		{
			foreach (Transform child in children)
			{
				if (child.name == name) return child;
			}
			return null;
		}

		public Vector3 lossyScale
		{
			get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition); }
			set
			{
				if (parent == null)
				{
					localPosition = value;
					return;
				}
				Vector3 p = Quaternion.Inverse(parent.rotation) * (value - parent.position);
				Vector3 s = parent.lossyScale;
				localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		// On the object's own axes
		public void Translate(Vector3 translation)
		{
			position = position + rotation * translation;
		}

		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = localRotation * Quaternion.Euler(eulerAngles);
		}

		public void Rotate(float x, float y, float z)
		{
			Rotate(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(rotation) * direction;
		}
	}
}
