using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is global: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine for each test, its own folder for saved settings, and a failure
/// when a script threw while the test ran.
/// </summary>
public abstract class SceneTest : IDisposable
{
	readonly List<string> exceptions = new List<string>();

	protected SceneTest()
	{
		Engine.Reset();
		Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Engine.InternetReachability = NetworkReachability.NotReachable;
		Engine.Touches = new Touch[0];
		Time.timeScale = 1;
		Application.RegisterLogCallback((message, stackTrace, type) =>
		{
			if (type == LogType.Exception)
				exceptions.Add(message + "\n" + stackTrace);
		});
	}

	public void Dispose()
	{
		Engine.Reset();
		Application.RegisterLogCallback(null);
		Assert.Empty(exceptions);
	}

	/// <summary>An inactive object with these components: set their fields, then activate it, as a scene load does.</summary>
	protected static GameObject Inactive(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.active = false;
		foreach (Type type in components)
			go.AddComponent(type);
		return go;
	}

	/// <summary>The boot object's managers, awake, with the goods loaded, as Bootstrap leaves them.</summary>
	protected static GameObject Managers()
	{
		GameObject go = Inactive("managers", typeof(DataManager), typeof(GameSaveManager), typeof(LocalizationManager),
			typeof(VirtualGoodsManager), typeof(AssetBundleManager), typeof(PlayHavenManager));
		go.active = true;
		DataManager.instance.LoadProgress();
		LocalizationManager.instance.Initialize();
		VirtualGoodsManager.instance.Initialize();
		return go;
	}
}
