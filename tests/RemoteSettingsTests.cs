/*
 * Runs DoRatting against a local HTTP server to check which URLs it requests, in what order, and
 * what ends up in PlayerPrefs. Each test fills the server's Files through Serve and then builds a
 * scene whose three server URLs point at the live server, at the Down address or at a missing
 * path. It then either runs until didSBRFinish is 1 or steps a fixed ten frames when finishing is
 * not expected. Requests records every path the server receives, so the assertions check both the
 * fallback order and which plist was fetched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>DoRatting fetches the SBR list from server 1, 2 or 3, then the chosen plist.</summary>
public class RemoteSettingsTests : GameTest, IDisposable
{
    /// <summary>Serves the given files on 127.0.0.1 at a free port; everything else is 404.</summary>
    sealed class SettingsServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Thread thread;
        /// <summary>
        /// The port is chosen once at construction, and HttpListener prefixes must end in "/".
        /// </summary>
        public readonly string Url = "http://127.0.0.1:" + FreePort() + "/";
        /// <summary>
        /// Keys are absolute paths such as "/list.plist". Tests fill them before Host.Build, so
        /// before any request arrives.
        /// </summary>
        public readonly Dictionary<string, string> Files = new Dictionary<string, string>();
        /// <summary>
        /// The serving thread appends here under a lock, and the tests read it after the run.
        /// </summary>
        public readonly List<string> Requests = new List<string>();

        public SettingsServer()
        {
            listener.Prefixes.Add(Url);
            listener.Start();
            // A background thread cannot keep the process alive if GetContext is still blocked.
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }
        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                // GetContext throws once Dispose stops the listener, and that ends the loop.
                try { context = listener.GetContext(); } catch (Exception) { return; }
                string path = context.Request.Url.AbsolutePath;
                lock (Requests) Requests.Add(path);
                if (Files.TryGetValue(path, out string body))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                else context.Response.StatusCode = 404;
                // Closing the response is what sends it, so the client stops waiting.
                context.Response.Close();
            }
        }
        /// <summary>A port nobody listens on once this returns.</summary>
        public static int FreePort()
        {
            // Port 0 lets the operating system pick a free port. After Stop, the port is free but
            // not reserved.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
        public void Dispose()
        {
            listener.Stop();
            listener.Close();
            // The wait for the serving thread is capped at two seconds.
            thread.Join(2000);
        }
    }

    readonly SettingsServer server = new SettingsServer();
    /// <summary>A server that is down: nothing listens on its port.</summary>
    readonly string Down = "http://127.0.0.1:" + SettingsServer.FreePort() + "/list.plist";

    /// <summary>
    /// Because the class names IDisposable again, this method implements the interface. The server
    /// stops before the base cleanup runs.
    /// </summary>
    public new void Dispose()
    {
        server.Dispose();
        base.Dispose();
    }

    static string Plist(string entries)
    {
        return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<plist version=\"1.0\">\n<dict>\n" + entries + "</dict>\n</plist>\n";
    }
    static string Entry(string key, string value, string type = "string")
    {
        // For example, Entry("AL","5","integer") yields
        // "\t<key>AL</key>\n\t<integer>5</integer>\n".
        return "\t<key>" + key + "</key>\n\t<" + type + ">" + value + "</" + type + ">\n";
    }

    /// <summary>The list names SBR 7 and 53; /sbr7.plist and /sbr53.plist are served as given.</summary>
    void Serve(string sbr7, string sbr53 = null)
    {
        // The list maps SBR "7" and "53" to plist URLs on this same server.
        server.Files["/list.plist"] = Plist(Entry("7", server.Url + "sbr7.plist") + Entry("53", server.Url + "sbr53.plist"));
        // A null argument leaves that path absent, so its request gets a 404.
        if (sbr7 != null) server.Files["/sbr7.plist"] = sbr7;
        if (sbr53 != null) server.Files["/sbr53.plist"] = sbr53;
    }

    static void Scene(string sbr, string url1, string url2, string url3)
    {
        var settings = new GameObject("GameDataUniversalPlugin").AddComponent<GameDataUniversalPlugin>();
        settings.SBR = sbr;
        settings.serverUrl1 = url1;
        settings.serverUrl2 = url2;
        settings.serverUrl3 = url3;
        // Default IDs differ from the served ones, so each assertion shows whether a value came
        // from defaults or from the plist.
        settings.kAppLovinID = "al-default";
        settings.kUnityAdID = "unity-default";
        settings.kAdMobID = "admob-default";
        settings.kChartboostID = "cb-default";
        settings.kChartboostSig = "sig-default";
        // The reload test counts objects carrying this tag.
        new GameObject("SBR") { tag = "SBR" }.AddComponent<DoRatting>();
    }

    /// <summary>
    /// didSBRFinish equal to 1 is the sign that a chosen plist was fetched and stored.
    /// </summary>
    static bool Finished() { return PlayerPrefs.GetInt(SharedPreferences.didSBRFinish) == 1; }

    /// <summary>
    /// AL_ID has spaces around its value, yet "al-remote" is expected in the prefs. AdsPopUpText
    /// and AdsPopUpCounter land in newRemoveAdsText and newRemoveAdsCounter.
    /// </summary>
    static readonly string FullPlist = Plist(
        Entry("AL_ID", " al-remote ") + Entry("UnityAds_ID", "unity-remote") + Entry("Admob_ID_FullScreen", "admob-remote") +
        Entry("CB_ID", "cb-remote") + Entry("CB_SIG", "sig-remote") + Entry("CanRate_", "YES") + Entry("Rate_text", "Rate us now") +
        Entry("showThreeAds", "YES") + Entry("AdsPopUpText", "No ads for a coffee") + Entry("custom_popup_name", "New game") +
        Entry("custom_popup_text", "Try it") + Entry("custom_popup_url", "http://127.0.0.1/app") + Entry("CanshowCustomPopup", "YES") +
        Entry("CB", "4", "integer") + Entry("AL", "5", "integer") + Entry("AM", "6", "integer") +
        Entry("videoAdCounter", "7", "integer") + Entry("rateCounter", "8", "integer") + Entry("alertcounterafterno", "10", "integer") +
        Entry("SOcounter", "11", "integer") + Entry("AdsPopUpCounter", "12", "integer"));

    [Fact]
    public void FirstServersListLeadsToTheSbrsPlistWhoseValuesAreStored()
    {
        Serve(FullPlist);
        Host.Build(() => Scene("7", server.Url + "list.plist", Down, Down));

        Assert.True(Host.RunUntil(Finished, 10));
        // Only two requests are made, so servers two and three are not tried once server one
        // answers.
        Assert.Equal(new[] { "/list.plist", "/sbr7.plist" }, server.Requests);
        // A default of -1 exposes any key that was never written.
        Assert.Equal(new[] { 4, 5, 6, 7, 8, 10, 11, 12 }, new[] { SharedPreferences.CB, SharedPreferences.AL, SharedPreferences.AM,
            SharedPreferences.videoAdCounter, SharedPreferences.rateCounter, SharedPreferences.alertcounterafterno,
            SharedPreferences.SOcounter, SharedPreferences.newRemoveAdsCounter }.Select(k => PlayerPrefs.GetInt(k, -1)));
        Assert.Equal(new[] { "al-remote", "unity-remote", "admob-remote", "cb-remote", "sig-remote", "YES", "Rate us now", "YES",
            "No ads for a coffee", "New game", "Try it", "http://127.0.0.1/app", "YES" }, new[] { SharedPreferences.AppLovin_ID,
            SharedPreferences.UnityAds_ID, SharedPreferences.AdMobInterstitial_ID, SharedPreferences.Chartboost_ID,
            SharedPreferences.Chartboost_SIG, SharedPreferences.canRate, SharedPreferences.SBR_text, SharedPreferences.showThreeAds,
            SharedPreferences.newRemoveAdsText, SharedPreferences.customPopupTitle, SharedPreferences.customPopupText,
            SharedPreferences.customPopupURL, SharedPreferences.canShowCustomPopup }.Select(k => PlayerPrefs.GetString(k, null)));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ServerOneDownFallsBackToTwoAndServerTwoFailingToThree()
    {
        Serve(FullPlist);
        // The Down address never reaches the server, so the first recorded request is server two's
        // /gone.plist, which 404s before server three is used.
        Host.Build(() => Scene("7", Down, server.Url + "gone.plist", server.Url + "list.plist"));

        Assert.True(Host.RunUntil(Finished, 10));
        Assert.Equal(new[] { "/gone.plist", "/list.plist", "/sbr7.plist" }, server.Requests);
        Assert.Equal("al-remote", PlayerPrefs.GetString(SharedPreferences.AppLovin_ID));
        Assert.Equal(8, PlayerPrefs.GetInt(SharedPreferences.rateCounter));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AllServersDownStoreTheDefaultsWithoutFinishing()
    {
        Host.Build(() => Scene("7", Down, Down, Down));
        // A fixed ten frames is used because finishing is not expected here.
        Host.Step(10);

        Assert.False(PlayerPrefs.HasKey(SharedPreferences.didSBRFinish));
        // With every server down these defaults are still stored: CB 2, AL 1, AM 3, video 5, rate
        // 9, alert 9, SO 5 and remove-ads 5.
        Assert.Equal(new[] { 2, 1, 3, 5, 9, 9, 5, 5 }, new[] { SharedPreferences.CB, SharedPreferences.AL, SharedPreferences.AM,
            SharedPreferences.videoAdCounter, SharedPreferences.rateCounter, SharedPreferences.alertcounterafterno,
            SharedPreferences.SOcounter, SharedPreferences.newRemoveAdsCounter }.Select(k => PlayerPrefs.GetInt(k, -1)));
        Assert.Equal("al-default", PlayerPrefs.GetString(SharedPreferences.AppLovin_ID));
        Assert.Equal("sig-default", PlayerPrefs.GetString(SharedPreferences.Chartboost_SIG));
        Assert.Equal("NO", PlayerPrefs.GetString(SharedPreferences.canRate));
        Assert.Equal("2017 Soccer Physics 2", PlayerPrefs.GetString(SharedPreferences.customPopupTitle));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AnSbrNotInTheListUsesEntry53()
    {
        // SBR "99" has no entry in the list, so only /sbr53.plist is served.
        Serve(null, Plist(Entry("rateCounter", "4", "integer")));
        Host.Build(() => Scene("99", server.Url + "list.plist", Down, Down));

        Assert.True(Host.RunUntil(Finished, 10));
        Assert.Equal("/sbr53.plist", server.Requests.Last());
        Assert.Equal(4, PlayerPrefs.GetInt(SharedPreferences.rateCounter));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AKeyMissingFromThePlistKeepsItsDefault()
    {
        // Only CB_ID and AL are served. The rest keep the same defaults as the all-down case, for
        // example CB 2 and rateCounter 9.
        Serve(Plist(Entry("CB_ID", "cb-remote") + Entry("AL", "7", "integer")));
        Host.Build(() => Scene("7", server.Url + "list.plist", Down, Down));

        Assert.True(Host.RunUntil(Finished, 10));
        Assert.Equal(7, PlayerPrefs.GetInt(SharedPreferences.AL));
        Assert.Equal("cb-remote", PlayerPrefs.GetString(SharedPreferences.Chartboost_ID));
        Assert.Equal(2, PlayerPrefs.GetInt(SharedPreferences.CB));
        Assert.Equal(9, PlayerPrefs.GetInt(SharedPreferences.rateCounter));
        Assert.Equal("al-default", PlayerPrefs.GetString(SharedPreferences.AppLovin_ID));
        // This default title is spelled unlike the one stored when no server answers.
        Assert.Equal("2017 Soccer physics 2", PlayerPrefs.GetString(SharedPreferences.customPopupTitle));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheChosenPlistMissingStoresNothing()
    {
        // The list answers but /sbr7.plist returns 404. Unlike the all-down case, not even the
        // defaults are written.
        Serve(null);
        Host.Build(() => Scene("7", server.Url + "list.plist", Down, Down));
        Host.Step(10);

        Assert.Equal("/sbr7.plist", server.Requests.Last());
        Assert.False(PlayerPrefs.HasKey(SharedPreferences.didSBRFinish));
        Assert.False(PlayerPrefs.HasKey(SharedPreferences.rateCounter));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ASecondSbrObjectAfterASceneReloadIsSwitchedOffAndFetchesNothing()
    {
        Serve(FullPlist);
        // The scene is registered at index 0, so loading "Menu" twice rebuilds the settings object
        // and a second SBR object.
        Host.RegisterScene(0, "Menu", () => Scene("7", server.Url + "list.plist", Down, Down));
        Host.LoadScene("Menu");
        Assert.True(Host.RunUntil(Finished, 10));
        Host.LoadScene("Menu");
        Host.Step(10);

        // The two requests are the list and sbr7 from the first load; the reload fetches nothing.
        Assert.Equal(2, server.Requests.Count);
        // FindGameObjectsWithTag returns only active objects, so a single result fits the second
        // SBR object being switched off.
        Assert.Single(GameObject.FindGameObjectsWithTag("SBR"));
        Assert.Empty(Host.Exceptions);
    }

    // The plist is split on <key>, <string> and <integer>; keys and values pair by position.
}
