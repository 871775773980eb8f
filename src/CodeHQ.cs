using UnityEngine;

/// <summary>
/// Holds a level's keypad code: three digits within minDigit..maxDigit, picked when it wakes.
/// </summary>
public class CodeHQ : MonoBehaviour
{
	public int minDigit = 0;
	public int maxDigit = 9;

	private string code;

	void Awake()
	{
		code = string.Format("{0},{1},{2}", RandomDigit(), RandomDigit(), RandomDigit());
	}

	int RandomDigit()
	{
		return Random.Range(minDigit, maxDigit + 1);
	}

	/// <summary>
	/// The digits joined by commas, such as "4,0,7".
	/// </summary>
	public string Code { get { return code; } }
}
