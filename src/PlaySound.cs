using UnityEngine;

/// <summary>
/// Plays the object's AudioSource on each signal.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class PlaySound : MonoBehaviour
{
	void OnSignal()
	{
		audio.Play();
	}
}
