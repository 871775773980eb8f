/*
 * Opens a fixed web page in an Android web view when a press is released.
 */
using UnityEngine;


public class ButtonFacebook : MonoBehaviour
{
	void OnPress( bool isPressed )
	{
		if( !isPressed )
		{
			EtceteraAndroid.showWebView( "Lumen Forge Studio", "http://www.lumenforge.example/solrunnergame" );
		}
	}
}
