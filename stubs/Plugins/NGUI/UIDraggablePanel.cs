// Stand-in for NGUI's UIDraggablePanel, a scrolled list. Nothing drags it here; ResetPosition puts its
// content back where it was when it woke.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	private Vector3 startPosition;

	private void Awake()
	{
		startPosition = transform.localPosition;
	}

	/// <summary> Scrolls the panel back to its start. </summary>
	public void ResetPosition()
	{
		transform.localPosition = startPosition;
	}
}
