using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Saves every registered IGetSaved that is still alive, then writes PlayerPrefs to disk.
/// </summary>
public class GameSaveManager : MonoBehaviour
{
	public delegate void GameSaveManagerHandler();
	public delegate void GameSaveManagerProgressHandler(float progress);

	/// <summary> Raised after each saved object with the share saved so far (0..1). </summary>
	public static event GameSaveManagerProgressHandler OnGameSaveManagerProgress;
	/// <summary> Raised once everything is saved and on disk. </summary>
	public static event GameSaveManagerHandler OnSaved;

	/// <summary> The scene's GameSaveManager, or null. </summary>
	public static GameSaveManager Instance { get; private set; }

	private List<IGetSaved> saved = new List<IGetSaved>();

	void Awake()
	{
		Instance = this;
	}

	/// <summary> Registers an object to be saved; one already registered is not added again. </summary>
	public void Add(IGetSaved item)
	{
		if (!saved.Contains(item))
			saved.Add(item);
	}

	/// <summary>
	/// Saves all registered objects: over frames, one object a frame, when overFrames is true, else at once.
	/// </summary>
	public void Save(bool overFrames)
	{
		StartCoroutine(SaveAll(overFrames));
	}

	private IEnumerator SaveAll(bool overFrames)
	{
		// Objects destroyed since they registered (such as by a scene load) are dropped.
		saved.RemoveAll(item => item is Object && !(item as Object));
		IGetSaved[] items = saved.ToArray();

		for (int i = 0; i < items.Length; i++)
		{
			if (overFrames)
				yield return null;

			if (items[i] is Object && !(items[i] as Object))
				continue;

			items[i].Save();
			if (OnGameSaveManagerProgress != null)
				OnGameSaveManagerProgress((i + 1) / (float)items.Length);
		}

		PlayerPrefs.Save();
		if (OnSaved != null)
			OnSaved();
	}
}
