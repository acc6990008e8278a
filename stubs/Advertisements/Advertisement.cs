// Stand-in for Unity Ads (UnityEngine.Advertisements), as far as the game calls it. No ad network is
// reached: no ad is ready until the host provides one with its result (Advertisement.Provide).
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static readonly Queue<ShowResult> ads = new Queue<ShowResult>();
        static Advertisement() { Host.Resetting += () => { ads.Clear(); isInitialized = false; shown = 0; }; }

        /// <summary>Unity Ads runs on Android and iOS players and in the editor.</summary>
        public static bool isSupported
        {
            get
            {
                RuntimePlatform p = Application.platform;
                return p == RuntimePlatform.Android || p == RuntimePlatform.IPhonePlayer || p == RuntimePlatform.OSXEditor
                    || p == RuntimePlatform.WindowsEditor || p == RuntimePlatform.LinuxEditor;
            }
        }
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId) { Initialize(gameId, false); }
        /// <summary>Needs a game ID: without one the SDK stays uninitialized.</summary>
        public static void Initialize(string gameId, bool testMode)
        {
            if (string.IsNullOrEmpty(gameId)) { Debug.LogError("Unity Ads: no game ID"); return; }
            isInitialized = isSupported;
        }

        public static bool IsReady() { return isInitialized && ads.Count > 0; }

        /// <summary>Plays the next provided ad and hands its result to the callback; Failed when none is ready.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = ShowResult.Failed;
            if (IsReady()) { result = ads.Dequeue(); shown++; }
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }

        // ---- not in Unity Ads: the host's side ----
        static int shown;
        /// <summary>Makes one ad ready; showing it ends with result.</summary>
        public static void Provide(ShowResult result) { ads.Enqueue(result); }
        /// <summary>How many ads were shown in this run.</summary>
        public static int Shown { get { return shown; } }
    }
}
