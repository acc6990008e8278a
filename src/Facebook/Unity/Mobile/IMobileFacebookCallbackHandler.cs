/*
 * Mobile callback handler that adds raw string message entry points for app invites, deferred app
 * links and token refreshes.
 */
using UnityEngine;
using Facebook.Unity.Mobile.Android;

namespace Facebook.Unity.Mobile
{
    internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
	{
		void OnAppInviteComplete(string message);
		void OnFetchDeferredAppLinkComplete(string message);
		void OnRefreshCurrentAccessTokenComplete(string message);
	}
}
