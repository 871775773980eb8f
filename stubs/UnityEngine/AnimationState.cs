// Part of the stand-in for the Unity engine: the settings of one named animation of an Animation.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationState
	{
		public string name;
		public int layer;
		public WrapMode wrapMode;
		public float speed = 1f;
		public float weight;
		public bool enabled;
		internal List<Transform> mixingTransforms = new List<Transform>();

		/// <summary>Limits the animation to the bone and its children.</summary>
		public void AddMixingTransform(Transform mix)
		{
			mixingTransforms.Add(mix);
		}
	}
}
