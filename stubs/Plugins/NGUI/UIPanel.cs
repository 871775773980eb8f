// Stand-in for NGUI's UIPanel, which draws the widgets below it; nothing is drawn here.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
