/*
 * Mobile result handler with completions for app invites, deferred app link fetches and access
 * token refreshes, each taking a ResultContainer.
 */
using UnityEngine;
using Facebook.Unity.Mobile.Android;

namespace Facebook.Unity.Mobile
{
    internal interface IMobileFacebookResultHandler : IFacebookResultHandler
    {
        void OnAppInviteComplete(ResultContainer resultContainer);
        void OnFetchDeferredAppLinkComplete(ResultContainer resultContainer);
        void OnRefreshCurrentAccessTokenComplete(ResultContainer resultContainer);
    }
}
