// Part of the stand-in for the Unity engine: Component (a part of a GameObject) and Behaviour (a
// component that can be enabled and disabled).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal bool awakened;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		/// <summary>Per-frame work of an engine part (a frame loop hook, e.g. an agent's motion).</summary>
		internal virtual void EngineUpdate() { }

		/// <summary>Live on an active object in the scene.</summary>
		internal bool Live { get { return !dying && !destroyed && gameObject.Live; } }

		/// <summary>Brings the life cycle up to date: Awake once live, then OnEnable/OnDisable.</summary>
		internal void Refresh()
		{
			if (destroyed) return;
			if (Live && !awakened)
			{
				awakened = true;
				Messages.Send(this, "Awake");
			}
			var mb = this as MonoBehaviour;
			if (mb == null) return;
			bool on = Live && mb.enabled && awakened;
			if (on != mb.enabledSent)
			{
				mb.enabledSent = on;
				Messages.Send(this, on ? "OnEnable" : "OnDisable");
			}
			if (!Live) mb.StopAllCoroutines();
		}

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { gameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { gameObject.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, value, options); }

		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Light light { get { return gameObject.light; } }
		public Camera camera { get { return gameObject.camera; } }
		public ParticleEmitter particleEmitter { get { return gameObject.particleEmitter; } }
		public GUITexture guiTexture { get { return gameObject.guiTexture; } }
		public Animation animation { get { return gameObject.animation; } }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		/// <summary>Setting it sends OnEnable / OnDisable to a script on an active object.</summary>
		public bool enabled
		{
			get { return isEnabled; }
			set { if (isEnabled != value) { isEnabled = value; Refresh(); } }
		}
	}
}
