/*
 * Mobile callbacks that receive each finished operation's outcome as a raw string message.
 */
namespace Facebook.Unity.Mobile
{
    internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
    {
        void OnAppInviteComplete(string message);

        void OnRefreshCurrentAccessTokenComplete(string message);

        void OnFetchDeferredAppLinkComplete(string message);
    }
}
