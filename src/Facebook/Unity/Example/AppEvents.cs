/*
 * Draws a button that logs a fixed achievement-unlocked app event with one description parameter,
 * then writes a log line naming this app's analytics page.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity.Example
{
	internal class AppEvents : MenuBase
	{
		protected override void GetGui()
		{
			if (base.Button("Log FB App Event", new object[0]))
			{
				this.Status = "Logged FB.AppEvent";
				string text = "fb_mobile_achievement_unlocked";
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				dictionary.Add("fb_description", "Clicked 'Log AppEvent' button");
				// The null second argument means no value to sum is attached to the event.
				FB.LogAppEvent(text, null, dictionary);
				LogView.AddLog("You may see results showing up at https://www.facebook.com/analytics/" + FB.AppId);
			}
		}
	}
}
