/*
 * Draws a single button that asks the mobile SDK to refresh the current access token and reports
 * the outcome through HandleResult.
 */
using UnityEngine;

namespace Facebook.Unity.Example
{
	internal class AccessTokenMenu : MenuBase
	{
		protected override void GetGui()
		{
			if (base.Button("Refresh Access Token", new object[0]))
			{
				FB.Mobile.RefreshCurrentAccessToken(new FacebookDelegate<IAccessTokenRefreshResult>(base.HandleResult));
			}
		}
	}
}
