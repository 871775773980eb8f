// Stand-in for the EtceteraAndroid plug-in, the device's own dialogs: nothing is shown, each dialog is
// written to the log.
using UnityEngine;

public static class EtceteraAndroid
{
	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, string packageName, bool isAmazonAppStore)
	{
		Debug.Log("EtceteraAndroid: review prompt '" + title + "' for " + packageName + " after " + launchesUntilPrompt + " launches");
	}

	public static void showWebView(string title, string url)
	{
		Debug.Log("EtceteraAndroid: web view '" + title + "' at " + url);
	}

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		Debug.Log("EtceteraAndroid: e-mail to " + toAddress + ": " + subject);
	}
}
