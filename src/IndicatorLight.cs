/*
 * Recolours the child Light and the renderer's emissive colour on lock and unlock, using colors[1]
 * for locked and colors[0] for unlocked, so colors needs at least two entries.
 */
using UnityEngine;

/// <summary>
/// On lock/unlock change colors.
/// </summary>
public class IndicatorLight : MonoBehaviour
{
	private const string emitString = "_EmitColor";
	
	public Color[] colors;
	
	private Light lamp;
	
	private void Awake()
	{
		lamp = GetComponentInChildren<Light>();
	}
	
	public void OnLock()
	{
		lamp.color = colors[1];
		renderer.material.SetColor(emitString, lamp.color);
	}
	
	public void OnUnlock()
	{
		if (lamp)
		{
			lamp.color = colors[0];
			renderer.material.SetColor(emitString, lamp.color);
		}
	}
}
