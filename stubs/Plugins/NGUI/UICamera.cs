// Stand-in for NGUI's UICamera, the camera that turns taps into UI events. The host sends the taps
// ("OnPress") to the widgets' objects itself; the menus only switch this component on and off.
using UnityEngine;

public class UICamera : MonoBehaviour
{
}
