/*
 * Opens a prefilled support email composer when a press is released.
 */
using UnityEngine;


public class ButtonSupport : MonoBehaviour
{
	void OnPress( bool isPressed )
	{
		if( !isPressed )
		{
			EtceteraAndroid.showEmailComposer( "support@lumenforge.example", "[Sol Runner, Android] Support Request", string.Empty, false );
		}
	}
}
