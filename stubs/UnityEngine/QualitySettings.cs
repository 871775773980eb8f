// Part of the stand-in for the Unity engine: the chosen graphics quality level.
namespace UnityEngine
{
	public static class QualitySettings
	{
		const int levels = 6;
		static int level = 3;

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
		{
			level = System.Math.Clamp(index, 0, levels - 1);
		}
	}
}
