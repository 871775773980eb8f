// Part of the stand-in for the Unity engine: coroutines and the instructions they yield.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	/// <summary>Waits that many seconds of game time, counted from each yield.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A running routine of a MonoBehaviour; yielding it waits until it has finished.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		object wait;
		int wakeFrame;
		double wakeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Due
		{
			get
			{
				if (wait is Coroutine co) return co.done;
				if (wait is WWW www) return www.isDone;
				if (Time.frameCount < wakeFrame) return false;
				return !(wait is WaitForSeconds) || Engine.time >= wakeTime - 1e-6;
			}
		}

		/// <summary>Runs the routine to its next yield and notes what it waits for.</summary>
		internal void Step()
		{
			try
			{
				if (!routine.MoveNext())
				{
					done = true;
					return;
				}
			}
			catch (Exception e)
			{
				done = true;
				Debug.LogException(e);
				return;
			}
			wait = routine.Current;
			wakeFrame = Time.frameCount + 1;
			if (wait is WaitForSeconds w) wakeTime = Engine.time + w.seconds;
			else if (wait is IEnumerator nested) wait = owner.StartCoroutine(nested);
		}
	}
}
