// Part of the stand-in for the Unity engine: an animation asset (its keys are not held).
namespace UnityEngine
{
	public class AnimationClip : Object
	{
	}
}
