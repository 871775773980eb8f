using UnityEngine;

/// <summary>
/// Clears the fog of war within radius of its object while enabled; the fog is drawn by the renderer.
/// </summary>
public class FogOfWarRevealer : MonoBehaviour
{
	public float radius = 10;
}
