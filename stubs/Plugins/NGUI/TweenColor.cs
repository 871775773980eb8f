// Stand-in for NGUI's TweenColor: blends the colour of the widget on its object (or else of its renderer's
// material) from one colour to another.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		Color c = Color.Lerp(from, to, factor);
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.color = c;
		else if (renderer != null)
			renderer.material.color = c;
	}
}
