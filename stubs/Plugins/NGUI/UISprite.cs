// Stand-in for NGUI's UISprite: keeps the sprite's name; the atlas art is missing, so every sprite is a
// blank placeholder of one size.
using UnityEngine;

public class UISprite : UIWidget
{
	/// <summary> An atlas entry: its name and its rectangle in the atlas. </summary>
	public class Sprite
	{
		public string name;
		public Rect outer;
	}

	public string spriteName = string.Empty;

	/// <summary> Size in pixels of the blank placeholder that stands for each sprite's art. </summary>
	public Vector2 placeholderSize = new Vector2(64f, 64f);

	/// <summary> The atlas entry of spriteName: a blank placeholder rectangle. </summary>
	public Sprite sprite
	{
		get
		{
			Sprite s = new Sprite();
			s.name = spriteName;
			s.outer = new Rect(0f, 0f, placeholderSize.x, placeholderSize.y);
			return s;
		}
	}

	/// <summary> Scales the widget to the sprite's size in pixels. </summary>
	public void MakePixelPerfect()
	{
		Rect rect = sprite.outer;
		transform.localScale = new Vector3(rect.width, rect.height, 1f);
	}
}
