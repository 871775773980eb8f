// Part of the stand-in for the Unity engine: a curve through keys, evaluated between them with their tangents.
using System;

namespace UnityEngine
{
	[Serializable]
	public class AnimationCurve
	{
		Keyframe[] points;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		/// <summary>A copy of the keys, in time order.</summary>
		public Keyframe[] keys
		{
			get { return (Keyframe[])points.Clone(); }
			set
			{
				points = (Keyframe[])(value ?? new Keyframe[0]).Clone();
				Array.Sort(points, (a, b) => a.time.CompareTo(b.time));
			}
		}

		/// <summary>A straight line from (timeStart, valueStart) to (timeEnd, valueEnd).</summary>
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
		}

		/// <summary>The curve's value at time; before the first key and after the last it holds their values.</summary>
		public float Evaluate(float time)
		{
			if (points.Length == 0)
				return 0f;
			if (time <= points[0].time)
				return points[0].value;
			int i = 1;
			while (i < points.Length && points[i].time < time)
				i++;
			if (i == points.Length)
				return points[i - 1].value;
			Keyframe a = points[i - 1], b = points[i];
			float dt = b.time - a.time;
			if (dt <= 0f)
				return b.value;
			float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt
				+ (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
		}
	}
}
