using UnityEngine;

[RequireComponent(typeof(AudioSource))]
/// <summary>
/// Randomizes an AudioSource playing a sound clip at random intervals.
/// 
/// Note: this does not randomize which clip is played--only when it is played.
/// </summary>
public class RandomAudioPlayer : MonoBehaviour {

	public float initialDelay = 5f;
	public float minDelay = 5f;
	public float maxDelay = 30f;

	public float minPitch = 1f;
	public float maxPitch = 1f;

	private bool isPlaying;
	
	private void Start () {
	}
	
	private void OnEnable() {
		// Each enable restarts the cycle from the initial delay, and OnDisable stops it.
		StartCoroutine(PlayRandomAudio());
	}
	
	private void OnDisable() {
		isPlaying = false;
		StopAllCoroutines();
	}

	public void Stop() {
		isPlaying = false;
		StopAllCoroutines();
	}
	
	private System.Collections.IEnumerator PlayRandomAudio() {
		if (initialDelay > 0) {
			// The first play waits between half and double initialDelay. The default of 5 gives
			// 2.5 to 10 seconds.
			yield return new WaitForSeconds(Random.Range(initialDelay/2, initialDelay*2));
		}
		isPlaying = true;
		while (isPlaying) {
			// With minPitch equal to maxPitch, the pitch is fixed.
			audio.pitch = Random.Range(minPitch, maxPitch);
			audio.Play();
			yield return new WaitForSeconds(Random.Range(minDelay, maxDelay));
		}
	}
}
