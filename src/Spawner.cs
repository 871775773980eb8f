using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns copies of prefabs and keeps the ones put away for reuse. Destroy only deactivates a copy
/// that Spawn made; the next Spawn of the same prefab places it and activates it again, so its
/// OnEnable runs once more. Anything else is destroyed as usual.
/// </summary>
public static class Spawner
{
	static Dictionary<GameObject, GameObject> prefabOfCopy = new Dictionary<GameObject, GameObject>();
	static Dictionary<GameObject, List<GameObject>> unusedCopies = new Dictionary<GameObject, List<GameObject>>();

	public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		List<GameObject> unused;
		if (unusedCopies.TryGetValue(prefab, out unused))
		{
			while (unused.Count > 0)
			{
				GameObject copy = unused[unused.Count - 1];
				unused.RemoveAt(unused.Count - 1);
				// Copies destroyed meanwhile (a scene load) are dropped.
				if (copy)
				{
					copy.transform.position = position;
					copy.transform.rotation = rotation;
					copy.active = true;
					return copy;
				}
				prefabOfCopy.Remove(copy);
			}
		}
		else
		{
			unusedCopies[prefab] = new List<GameObject>();
		}

		GameObject instance = (GameObject) Object.Instantiate(prefab, position, rotation);
		prefabOfCopy[instance] = prefab;
		return instance;
	}

	public static void Destroy(GameObject gameObject)
	{
		GameObject prefab;
		if (prefabOfCopy.TryGetValue(gameObject, out prefab))
		{
			// Put away once, however often it is destroyed before its next spawn.
			gameObject.active = false;
			if (!unusedCopies[prefab].Contains(gameObject))
				unusedCopies[prefab].Add(gameObject);
		}
		else
		{
			Object.Destroy(gameObject);
		}
	}
}
