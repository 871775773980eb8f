// Part of the stand-in for the Unity engine: the GameObject, a named, tagged holder of components
// with its own active flag; it is active in the scene only when its parents are active too.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true, inScene = true, keepOnLoad;

		/// <summary>
		/// Any string is accepted as a tag in this stub; Unity throws when the tag is not defined
		/// in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// No range check here; Unity reports an error for a layer outside 0 to 31 and does not set
		/// it.
		/// </summary>
		public int layer { get; set; }
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
			foreach (var type in components) AddComponent(type);
		}

		/// <summary>The own active flag (the old engine's `active`).</summary>
		public bool active
		{
			get { return activeSelf; }
			set { if (activeSelf != value) { activeSelf = value; Engine.Refresh(this); } }
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>Active, in the scene and not destroyed: what gets messages and updates.</summary>
		internal bool Live { get { return inScene && !destroyed && !dying && activeInHierarchy; } }

		public void SetActiveRecursively(bool state)
		{
			foreach (var go in Subtree(false)) go.activeSelf = state;
			Engine.Refresh(this);
		}

		/// <summary>This object and its descendants, parents first; optionally only active ones.</summary>
		internal List<GameObject> Subtree(bool activeOnly)
		{
			var list = new List<GameObject>();
			Collect(transform, activeOnly, list);
			return list;
		}

		static void Collect(Transform t, bool activeOnly, List<GameObject> list)
		{
			if (activeOnly && !t.gameObject.activeInHierarchy) return;
			list.Add(t.gameObject);
			foreach (var child in t.children) Collect(child, activeOnly, list);
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Adds the component after the ones its [RequireComponent] asks for; wakes it when active.</summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.type) == null) AddComponent(req.type);
			var c = (Component)Activator.CreateInstance(type);
			Cloner.Defaults(c, 0);
			Attach(c);
			c.Refresh();
			return c;
		}

		internal Component AddUnawakened(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }

		public T GetComponentInChildren<T>() where T : Component
		{
			foreach (var go in Subtree(true))
			{
				var c = go.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}

		/// <summary>Components of this object and its descendants, active objects only.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var list = new List<T>();
			foreach (var go in Subtree(true))
				foreach (var c in go.components)
					if (!c.destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws; only live
		/// objects are searched, so an inactive or prefab object with the tag is never returned.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (var go in Engine.objects.ToArray())
				if (go.Live && go.tag == tag) return go;
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value, true, options); }

		void SendMessage(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			if (!Live) return;
			if (!Messages.Deliver(this, methodName, value, hasValue) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!", this);
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, false, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { BroadcastMessage(methodName, value, true, options); }

		void BroadcastMessage(string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			if (!Live) return;
			bool received = false;
			foreach (var go in Subtree(true))
				received |= Messages.Deliver(go, methodName, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!", this);
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
