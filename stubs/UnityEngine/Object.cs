// Stand-in for the Unity engine's objects: game objects, their components and the messages that
// the engine sends to scripts. There is no renderer or physics engine behind them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public static T FindObjectOfType<T>()
		{
			return GameObject.all.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
		}

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
			copy.SetActive(original.activeSelf);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			// Only components are copied, each by a shallow MemberwiseClone, and none of the
			// original's children are copied; Unity copies the whole hierarchy below the original.
			foreach (var component in original.components.Where(c => !(c is Transform)))
			{
				copy.Attach(component.Clone());
			}
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();

		public string name;
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (wasActive != activeInHierarchy)
			{
				Activate(value);
			}
		}

		// Awake and OnEnable, or OnDisable, for this object and the active objects below it.
		void Activate(bool value)
		{
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
			{
				behaviour.Activate(value);
			}
			foreach (var child in transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					child.gameObject.Activate(value);
				}
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)Attach(new T());
		}

		internal Component Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			var behaviour = component as MonoBehaviour;
			if (behaviour != null && activeInHierarchy)
			{
				behaviour.Activate(true);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			// Inactive children and their components are included here, unlike Unity, whose
			// GetComponentsInChildren skips inactive objects unless asked to include them.
			return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}

		public void SendMessage(string methodName, params object[] args)
		{
			bool received = false;
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
			{
				received |= behaviour.Call(methodName, args);
			}
			if (!received)
			{
				// Unity reports a missing receiver as an error; this stub only writes a log line
				// and carries on.
				Debug.Log("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name)
		{
			// Names are compared whole, so a path such as "A/B" finds nothing here, unlike Unity,
			// which walks a name containing '/' as a hierarchy path.
			return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string name { get { return gameObject.name; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObject.GetComponentsInChildren<T>();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		internal virtual Component Clone()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();

		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent { get; private set; }
		public int childCount { get { return children.Count; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void SetParent(Transform parent)
		{
			if (this.parent != null)
			{
				this.parent.children.Remove(this);
			}
			this.parent = parent;
			// A null parent throws here, while Unity's SetParent accepts null and moves the
			// transform to the scene root.
			parent.children.Add(this);
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void Rotate(Vector3 axis, float angle)
		{
			rotation = rotation * Quaternion.AngleAxis(angle, axis);
		}
	}

	public class RectTransform : Transform
	{
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		internal bool live { get { return enabled && gameObject.activeInHierarchy; } }

		internal void Activate(bool value)
		{
			if (value && !awoken)
			{
				awoken = true;
				Call("Awake");
			}
			if (enabled)
			{
				Call(value ? "OnEnable" : "OnDisable");
			}
			if (!value)
			{
				Engine.routines.RemoveAll(r => r.owner == this);
			}
		}

		// The engine's messages are found by name, private ones too.
		internal bool Call(string methodName, params object[] args)
		{
			var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null || method.GetParameters().Length != args.Length)
			{
				return false;
			}
			method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
			return true;
		}

		internal override Component Clone()
		{
			var copy = (MonoBehaviour)base.Clone();
			copy.awoken = copy.started = false;
			return copy;
		}

		public void Invoke(string methodName, float time)
		{
			InvokeRepeating(methodName, time, 0);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, methodName = methodName, due = Time.time + time, repeatRate = repeatRate });
		}

		public void StartCoroutine(string methodName)
		{
			Run(new Engine.Coroutine { owner = this, methodName = methodName, routine = (System.Collections.IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null) });
		}

		public void StartCoroutine(System.Collections.IEnumerator routine)
		{
			Run(new Engine.Coroutine { owner = this, routine = routine });
		}

		// Runs the routine up to its first yield at once, as Unity does.
		void Run(Engine.Coroutine coroutine)
		{
			Engine.routines.Add(coroutine);
			Engine.Resume(coroutine);
		}

		// Ends the routines of this script that were started under that name.
		public void StopCoroutine(string methodName)
		{
			Engine.routines.RemoveAll(c => c.owner == this && c.methodName == methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
