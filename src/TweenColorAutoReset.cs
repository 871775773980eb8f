using UnityEngine;

/// <summary>
/// Tween the object's color, resetting the tween on enable and disable
/// </summary>
public class TweenColorAutoReset : TweenColor {
	
	// override the GUITexture tweener to be NGUI widget
	// principle of least suprise is gone so better this clunkiness for now
	protected override void OnEnable() 
	{
		base.OnEnable();
		// Reset after base.OnEnable so every enable plays the tween from its start.
		Reset();
	}
	
	// revert the tween color on stop if window was closed
	// or else consecutive invocations wont colorize because the tween state is old
	private void OnDisable () 
	{	
		Reset();
	}
	
}
