/*
 * A Unity component whose three public handlers log any notification count they receive as a
 * string, and then each call Alerts.HelpShiftAlertHandler.
 */
using UnityEngine;

public class HelpshiftCallbacks : MonoBehaviour
{
	void Start () 
	{
		print ("HelpshiftCallbacks on Start");
	}

	public void didReceiveInAppNotificationCount(string count)
	{
		Debug.Log("In-app Notification count : " + count);
		Alerts.HelpShiftAlertHandler ();
	}

	public void didReceiveNotificationCount(string count)
	{  
		Debug.Log("Notification async count : " + count);
		Alerts.HelpShiftAlertHandler ();
	}

	public void helpshiftSessionEnded()
	{
		Alerts.HelpShiftAlertHandler ();
	}
}
