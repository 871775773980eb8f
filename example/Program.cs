using System;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part for the boot scene. It builds the boot object as the scene holds it,
/// with Bootstrap and the managers, and runs frames until Bootstrap has loaded the menu.
/// </summary>
public static class Program
{
	public static int Main()
	{
		GameObject boot = new GameObject("Bootstrap");
		boot.active = false;
		boot.AddComponent<NetworkManager>();
		boot.AddComponent<DataManager>();
		boot.AddComponent<LocalizationManager>();
		boot.AddComponent<PlayHavenManager>();
		boot.AddComponent<VirtualGoodsManager>();
		boot.AddComponent<GloryManager>();
		boot.AddComponent<AssetBundleManager>();
		boot.AddComponent<GameSaveManager>();
		boot.AddComponent<QualityManager>();
		boot.AddComponent<Bootstrap>();
		boot.active = true;

		int limit = 30;
		DateTime end = DateTime.Now.AddSeconds(limit);
		while (Application.loadedLevelName != "menu" && DateTime.Now < end)
		{
			Engine.Frame();
		}

		if (Application.loadedLevelName != "menu")
		{
			Console.Error.WriteLine("The menu did not load within " + limit + " seconds.");
			return 1;
		}
		Console.WriteLine("Boot done: level '" + Application.loadedLevelName + "' loaded at " + Time.time + " s.");
		return 0;
	}
}
