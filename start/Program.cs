using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the game as the engine would: scene 0 (GameData, the settings and remote settings, the
/// loading bar) runs frame by frame until LoadingScript lets scene 1 in.
/// </summary>
public static class Program
{
    /// <summary>The remote-settings server: SETTINGS_SERVER, else port 8080 of this machine.</summary>
    static readonly string SettingsServer = Environment.GetEnvironmentVariable("SETTINGS_SERVER") ?? "http://127.0.0.1:8080/";

    public static void Main()
    {
        Host.Reset();
        StoreViews.Register();
        RegisterScenes();
        Host.LoadScene(0);
        Text percent = GameObject.Find("Canvas/Percent").GetComponent<Text>();
        string shown = null;
        Host.RunUntil(() =>
        {
            if (Host.SceneIndex == 0 && percent.text != shown && percent.text.EndsWith("0%"))
            {
                shown = percent.text;
                Debug.Log("Loading " + shown);
            }
            return Host.SceneIndex != 0;
        }, 2000);
        Debug.Log("Scene " + Host.SceneIndex + " (" + Host.SceneName + ") is active");
    }

    /// <summary>What the game's build settings list: 0 loading, 1 the restaurant.</summary>
    public static void RegisterScenes()
    {
        Host.RegisterScene(0, "Loading", BuildLoadingScene);
        Host.RegisterScene(1, "Restaurant", () => { });
    }

    static void BuildLoadingScene()
    {
        new GameObject("GameData").AddComponent<GameData>();
        var settings = new GameObject("GameDataUniversalPlugin").AddComponent<GameDataUniversalPlugin>();
        settings.SBR = "";
        settings.serverUrl1 = SettingsServer + "sbr1.plist";
        settings.serverUrl2 = SettingsServer + "sbr2.plist";
        settings.serverUrl3 = SettingsServer + "sbr3.plist";
        new GameObject("SBR") { tag = "SBR" }.AddComponent<DoRatting>();
        var camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        var canvas = new GameObject("Canvas");
        var bar = new GameObject("LoadingBar", typeof(Image));
        bar.transform.SetParent(canvas.transform);
        var percent = new GameObject("Percent", typeof(Text));
        percent.transform.SetParent(canvas.transform);
        var loading = new GameObject("Loading").AddComponent<LoadingScript>();
        loading.loadingTime = 2f;
        loading.loadingBar = bar.GetComponent<Image>();
        loading.percent = percent.GetComponent<Text>();
    }
}
