// Part of the stand-in for the Unity engine: Debug, the log; each line goes to standard output and
// to the callback registered with Application.RegisterLogCallback.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>
		/// Fixed at true in this stub; Unity returns false in a release player build.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Write(LogType.Log, message, ""); }
		/// <summary>
		/// The context object is ignored here, as in every overload taking one.
		/// </summary>
		public static void Log(object message, Object context) { Write(LogType.Log, message, ""); }
		public static void LogWarning(object message) { Write(LogType.Warning, message, ""); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message, ""); }
		public static void LogError(object message) { Write(LogType.Error, message, ""); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message, ""); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace); }

		static void Write(LogType type, object message, string stackTrace)
		{
			var text = message == null ? "Null" : message.ToString();
			Console.WriteLine(type == LogType.Log ? text : type + ": " + text + (type == LogType.Exception ? "\n" + stackTrace : ""));
			Application.logCallback?.Invoke(text, stackTrace ?? "", type);
		}
	}
}
