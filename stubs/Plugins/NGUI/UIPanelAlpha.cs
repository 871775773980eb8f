// Stand-in for NGUI's UIPanelAlpha: while enabled it gives the widgets below it its alpha each frame.
using UnityEngine;

public class UIPanelAlpha : MonoBehaviour
{
	public float alpha = 1f;

	private void LateUpdate()
	{
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
		{
			Color c = widget.color;
			c.a = alpha;
			widget.color = c;
		}
	}
}
