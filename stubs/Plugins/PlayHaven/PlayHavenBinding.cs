// Stand-in for the PlayHaven ad service's native binding: keeps the keys it was given.
using UnityEngine;

namespace PlayHaven
{
	public static class PlayHavenBinding
	{
		public static string token { get; private set; }
		public static string secret { get; private set; }

		public static void SetKeys(string token, string secret)
		{
			PlayHavenBinding.token = token;
			PlayHavenBinding.secret = secret;
			Debug.Log("PlayHaven: keys set");
		}
	}
}
