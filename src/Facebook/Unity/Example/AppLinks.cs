/*
 * Draws a button that fetches app link data and, on mobile only, a second button for deferred app
 * link data; both report the result through HandleResult.
 */
using UnityEngine;

namespace Facebook.Unity.Example
{
	internal class AppLinks : MenuBase
	{
		protected override void GetGui()
		{
			if (base.Button("Get App Link", new object[0]))
			{
				FB.GetAppLink(new FacebookDelegate<IAppLinkResult>(base.HandleResult));
			}
			if (Constants.IsMobile && base.Button("Fetch Deferred App Link", new object[0]))
			{
				FB.Mobile.FetchDeferredAppLinkData(new FacebookDelegate<IAppLinkResult>(base.HandleResult));
			}
		}
	}
}
