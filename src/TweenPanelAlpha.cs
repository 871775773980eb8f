using UnityEngine;

/// <summary>
/// The tweener to update the panel's alpha. Add on a panel.
/// </summary>
[RequireComponent(typeof (UIPanel))]
public class TweenPanelAlpha : UITweener
{
	public UIPanelAlpha uiPanelAlpha; 
	
    public float from;
    public float to;
	
    protected override void OnEnable() 
	{
		base.OnEnable();
		Reset();
		
		// The start alpha is applied at once so the panel doesn't show its old alpha before the
		// first OnUpdate.
		uiPanelAlpha.alpha = from;
		uiPanelAlpha.enabled = true;
	}
	
    protected override void OnUpdate(float factor, bool isFinished) 
	{ 
		// This is a linear blend. With from 0, to 1 and factor 0.25, alpha is 0.25.
		uiPanelAlpha.alpha = from * (1 - factor) + to * factor; 
	}
}
