using UnityEngine;

/// <summary>
/// While on, spins its object about the up axis and bobs it up and down; off puts it back at rest.
/// </summary>
public class BounceAndRotate : MonoBehaviour
{
	public float degreesPerSecond = 90;
	public float bounceHeight = 0.25f;
	public float bouncesPerSecond = 1;

	private Vector3 restPosition;

	void Awake()
	{
		restPosition = transform.localPosition;
	}

	public void Toggle(bool on)
	{
		enabled = on;
	}

	void Update()
	{
		transform.rotation = transform.rotation * Quaternion.Euler(0, degreesPerSecond * Time.deltaTime, 0);
		transform.localPosition = restPosition + Vector3.up * (bounceHeight * Mathf.Sin(Time.time * bouncesPerSecond * 2 * Mathf.PI));
	}

	void OnDisable()
	{
		transform.localPosition = restPosition;
	}
}
