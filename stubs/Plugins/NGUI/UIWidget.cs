// Stand-in for NGUI's UIWidget, the base of labels and sprites: keeps the colour it would be drawn with.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}
