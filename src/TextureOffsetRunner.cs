/*
 * Scrolls the material's main texture along one axis at speed repeats per second, and optionally
 * the texture named by illuminProperty as well.
 */
using UnityEngine;
public class TextureOffsetRunner : MonoBehaviour
{
	public enum Direction
	{
		X,
		Y
	}
	public Direction direction;
	
	public bool modifyIlluminTexture = false;
	public float speed = 1.0f;
	public string illuminProperty= "_Illum";
	
	private Material material;
	private Vector2 offset;
	
	private void Awake ()
	{
		material = renderer.material;
	}
	
	private void Update ()
	{
		switch (direction)
		{
		case Direction.X:
			// Wrapped to 0–1 from game time, e.g. time 2.5 at speed 1 gives 0.5; the other axis
			// keeps its last value.
			offset.x = (Time.time * speed) % 1.0f;
			break;
		case Direction.Y:
			offset.y = (Time.time * speed) % 1.0f;
			break;
		}
		
		material.mainTextureOffset = offset;
		
		if (modifyIlluminTexture == true)
		{
			material.SetTextureOffset(illuminProperty, offset);
		}
	}
}
