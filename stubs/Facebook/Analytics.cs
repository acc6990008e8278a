// Stand-in for the Facebook SDK's app events (Facebook.Unity.FB.LogAppEvent), which FacebookManager
// logs its analytics through. No Facebook service is reached: the events are kept for the host.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static class AppEventParameterName
    {
        public const string Description = "fb_description";
    }

    public static class FB
    {
        static FB() { UnityEngine.Host.Resetting += () => LoggedAppEvents.Clear(); }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            LoggedAppEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(logEvent, parameters ?? new Dictionary<string, object>()));
        }

        /// <summary>Not in the SDK: the events logged in this run, name and parameters.</summary>
        public static readonly List<KeyValuePair<string, Dictionary<string, object>>> LoggedAppEvents =
            new List<KeyValuePair<string, Dictionary<string, object>>>();
    }
}
