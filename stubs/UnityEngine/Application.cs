// Part of the stand-in for the Unity engine: Application (levels, device facts, the log callback),
// Time, and the enums they use.
namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback logCallback;

		public static string loadedLevelName { get; internal set; } = "";
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string persistentDataPath { get { return Engine.PersistentDataPath; } }
		public static NetworkReachability internetReachability { get { return Engine.InternetReachability; } }

		/// <summary>At the end of the frame, destroys every object not kept by DontDestroyOnLoad.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
	}

	public static class Time
	{
		/// <summary>Game time at this frame; it advances only when the host steps frames.</summary>
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum LogType { Error, Assert, Warning, Log, Exception }
}
