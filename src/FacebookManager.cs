/*
 * Sends analytics events to Facebook; both public methods pass their arguments to LogEvent, which
 * sends the text as the event's description parameter.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Logs the game's analytics events to Facebook: an event name and what happened.
/// </summary>
public class FacebookManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so it stays null until an instance has awoken.
    /// </summary>
    public static FacebookManager Instance;

    void Awake() {
        Instance = this;
    }

    public void FBAnalyticsRated(string eventName, string description) {
        LogEvent(eventName, description);
    }

    public void FBAnalyticsIAP(string eventName, string description) {
        LogEvent(eventName, description);
    }

    void LogEvent(string eventName, string description) {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters[AppEventParameterName.Description] = description;
        // The null value-to-sum means the event carries only its name and description.
        FB.LogAppEvent(eventName, null, parameters);
    }
}
