// Part of the stand-in for the Unity engine: named animations that play, blend and stop (no pose is computed, no events fire).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();

		/// <summary>The state of the named animation, made on first use.</summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state = states.Find(s => s.name == name);
				if (state == null)
				{
					state = new AnimationState { name = name };
					states.Add(state);
				}
				return state;
			}
		}

		/// <summary>Plays the animation at full weight and stops the others of its layer.</summary>
		public bool Play(string name)
		{
			CrossFade(name, 0f);
			return true;
		}

		public void CrossFade(string name, float fadeLength = 0.3f)
		{
			AnimationState state = this[name];
			foreach (AnimationState other in states)
			{
				if (other.layer == state.layer)
				{
					other.enabled = false;
					other.weight = 0f;
				}
			}
			state.enabled = true;
			state.weight = 1f;
		}

		/// <summary>Plays the animation alongside the others at the target weight.</summary>
		public void Blend(string name, float targetWeight = 1f, float fadeLength = 0.3f)
		{
			AnimationState state = this[name];
			state.enabled = true;
			state.weight = targetWeight;
		}

		public void Stop(string name)
		{
			AnimationState state = this[name];
			state.enabled = false;
			state.weight = 0f;
		}

		public void Stop()
		{
			foreach (AnimationState state in states)
			{
				state.enabled = false;
				state.weight = 0f;
			}
		}
	}
}
