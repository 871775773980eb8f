/*
 * Destroys the assigned Unity object, if one is set, when DestroyObject runs.
 */
using UnityEngine;

public class ObjectDestroyer : MonoBehaviour {

	public Object objectToDestroy;
	
	void DestroyObject()
	{
		if (objectToDestroy != null)
		{
			Destroy(objectToDestroy);
		}
	}
}
