// Part of the stand-in for the Unity engine: MonoBehaviour, the base of game scripts, with
// coroutines and delayed (Invoke) calls run by the frame loop of Engine.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool enabledSent, started;

		public bool useGUILayout { get; set; } = true;

		/// <summary>Runs the routine to its first yield at once, then on from the frame loop.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			if (!Live)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!", this);
				co.done = true;
				return co;
			}
			Engine.coroutines.Add(co);
			co.Step();
			return co;
		}

		/// <summary>Stops the coroutines started by that name; a coroutine started from an iterator runs on.
		/// No coroutine here is started by name, so none is stopped.</summary>
		public void StopCoroutine(string methodName) { }

		public void StopAllCoroutines()
		{
			foreach (var co in Engine.coroutines)
				if (co.owner == this) co.done = true;
		}

		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation(this, methodName, time, -1f)); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.Invocation(this, methodName, time, repeatRate));
		}

		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }

		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
