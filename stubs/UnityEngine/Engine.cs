// Part of the stand-in for the Unity engine: the host's side of it (not engine API). The host steps
// frames, marks prefabs, resets the scene between runs and sets what the device would report.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Seconds of one frame (unscaled).</summary>
		public static float FrameTime = 1f / 30f;
		/// <summary>Where PlayerPrefs.Save writes; kept across runs, so a test sets its own.</summary>
		public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "UnityEngineStandIn");
		public static NetworkReachability InternetReachability = NetworkReachability.NotReachable;
		/// <summary>The fingers on the screen, read through Input.</summary>
		public static Touch[] Touches = new Touch[0];

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static double time;
		internal static int frameCount;
		internal static string pendingLevel;

		internal sealed class Invocation
		{
			internal readonly MonoBehaviour owner;
			internal readonly string method;
			internal readonly float rate;
			internal double due;

			internal Invocation(MonoBehaviour owner, string method, float delay, float rate)
			{
				this.owner = owner;
				this.method = method;
				this.rate = rate;
				due = time + delay;
			}
		}

		/// <summary>Marks a GameObject (with its children) as an asset outside the scene; returns it.</summary>
		public static GameObject AsPrefab(GameObject gameObject)
		{
			foreach (var go in gameObject.Subtree(false)) go.inScene = false;
			Refresh(gameObject);
			return gameObject;
		}

		/// <summary>Runs one frame: Starts due, Update, coroutines and Invokes due, LateUpdate, OnGUI, then destroys and a level load.</summary>
		public static void Frame()
		{
			frameCount++;
			Time.deltaTime = FrameTime * Time.timeScale;
			time += Time.deltaTime;
			var scripts = new List<MonoBehaviour>();
			foreach (var go in objects.ToArray())
				if (go.Live) scripts.AddRange(go.components.OfType<MonoBehaviour>());
			foreach (var s in scripts)
				if (s.enabledSent && !s.started)
				{
					s.started = true;
					Messages.Send(s, "Start");
				}
			Phase(scripts, "Update");
			foreach (var go in objects.ToArray())
				foreach (var c in go.components.ToArray())
					if (c.Live && !(c is Behaviour b && !b.enabled)) c.EngineUpdate();
			foreach (var co in coroutines.ToArray())
			{
				if (!co.owner.Live) co.done = true;
				if (!co.done && co.Due) co.Step();
			}
			coroutines.RemoveAll(co => co.done);
			foreach (var inv in invokes.OrderBy(i => i.due).ToArray())
			{
				if (!invokes.Contains(inv) || time < inv.due - 1e-6) continue;
				if (inv.rate < 0) invokes.Remove(inv);
				else inv.due += Math.Max(inv.rate, 1e-4);
				Messages.Call(inv.owner, inv.method, null, false);
			}
			Phase(scripts, "LateUpdate");
			Phase(scripts, "OnGUI");
			while (pendingDestroy.Count > 0)
			{
				var list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (var o in list) Object.DestroyImmediate(o);
			}
			if (pendingLevel != null)
			{
				var level = pendingLevel;
				pendingLevel = null;
				foreach (var go in objects.ToArray())
					if (go.inScene && !go.keepOnLoad && go.transform.parent == null) Kill(go);
				Application.loadedLevelName = level;
				Debug.Log("Loaded level " + level);
			}
		}

		static void Phase(List<MonoBehaviour> scripts, string message)
		{
			foreach (var s in scripts)
				if (s.enabledSent && s.started) Messages.Send(s, message);
		}

		/// <summary>Runs frames until that much unscaled time has passed.</summary>
		public static void Run(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4); n > 0; n--) Frame();
		}

		/// <summary>A fresh start: empties the scene, forgets the in-memory PlayerPrefs, time 0, no level.</summary>
		public static void Reset()
		{
			foreach (var go in objects.ToArray())
				if (go.transform.parent == null) Kill(go);
			objects.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingLevel = null;
			time = 0;
			frameCount = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Application.loadedLevelName = "";
			PlayerPrefs.Forget();
		}

		/// <summary>Brings the life cycle of every component of the object and its children up to date.</summary>
		internal static void Refresh(GameObject gameObject)
		{
			foreach (var go in gameObject.Subtree(false))
				foreach (var c in go.components.ToArray()) c.Refresh();
		}

		/// <summary>Destroys an object with its children now: OnDisable, then OnDestroy to the awakened.</summary>
		internal static void Kill(GameObject gameObject)
		{
			if (gameObject.destroyed || gameObject.dying) return;
			var tree = gameObject.Subtree(false);
			foreach (var go in tree) go.dying = true;
			foreach (var go in tree)
				foreach (var c in go.components.ToArray()) c.Refresh();
			foreach (var go in tree)
				foreach (var c in go.components.ToArray()) End(c);
			foreach (var go in tree)
			{
				go.destroyed = true;
				objects.Remove(go);
			}
			gameObject.transform.parent?.children.Remove(gameObject.transform);
		}

		internal static void Kill(Component c)
		{
			c.dying = true;
			c.Refresh();
			End(c);
			c.gameObject.components.Remove(c);
		}

		static void End(Component c)
		{
			if (c.destroyed) return;
			if (c.awakened) Messages.Send(c, "OnDestroy");
			c.destroyed = true;
			invokes.RemoveAll(i => i.owner == c);
		}
	}
}
