using UnityEngine;

/// <summary>
/// A sign that shows one random digit (0-9), picked when it wakes.
/// </summary>
public class DigitSign : MonoBehaviour
{
	private int digit;

	void Awake()
	{
		digit = Random.Range(0, 10);

		TextMesh text = GetComponentInChildren<TextMesh>();
		if (text)
			text.text = digit.ToString();
	}

	public int Digit { get { return digit; } }
}
