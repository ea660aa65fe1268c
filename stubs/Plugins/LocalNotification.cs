// Stand-in for the device's local-notification plug-in: there is no device here, so a scheduled
// notification is only written to the log.
using System;
using UnityEngine;

public class LocalNotification
{
	public static void SendNotification(string id, TimeSpan delay, string title, string message, Color32 bgColor)
	{
		Debug.Log("LocalNotification " + id + " in " + delay + ": " + title);
	}
}
