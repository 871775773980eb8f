/*
 * Sets the local scale once in Awake, using one random value between minScale and maxScale for all
 * three axes, or a separate one per axis when uniform is off.
 */
using UnityEngine;

/// <summary>
/// Randomizes an object's scale.
/// </summary>
public class RandomScaler : MonoBehaviour {
	public bool uniform = true;
	public float minScale = 1f;
	public float maxScale = 1f;
	
	// Use this for initialization
	void Awake () {
		if (uniform) {
			float randomNum = Random.Range(minScale, maxScale);
			transform.localScale = new Vector3(randomNum, randomNum, randomNum);
		}
		else {
			transform.localScale = new Vector3(
				Random.Range(minScale, maxScale), 
				Random.Range(minScale, maxScale), 
				Random.Range(minScale, maxScale)
			);
		}
	}
}
