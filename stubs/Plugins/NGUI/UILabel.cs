// Stand-in for NGUI's UILabel: keeps the text it would show.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = string.Empty;
}
