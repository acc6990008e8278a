// Stand-in for the AppLovin SDK's Unity plugin (class AppLovin), as far as the game calls it. No ad
// network is reached: an interstitial can be preloaded only after the host provides one
// (AppLovin.ProvideInterstitial).
public static class AppLovin
{
    static bool initialized, preloaded;
    static int available, shown;
    static AppLovin() { UnityEngine.Host.Resetting += () => { initialized = preloaded = false; available = shown = 0; }; }

    public static void InitializeSdk() { initialized = true; }
    /// <summary>Loads a provided interstitial, once the SDK is initialized.</summary>
    public static void PreloadInterstitial(string zoneId)
    {
        if (!initialized || preloaded || available == 0) return;
        available--;
        preloaded = true;
    }
    public static bool HasPreloadedInterstitial(string zoneId) { return preloaded; }
    public static void ShowInterstitial()
    {
        if (!preloaded) return;
        preloaded = false;
        shown++;
    }

    // ---- not in the SDK: the host's side ----
    /// <summary>Gives the network one interstitial to load.</summary>
    public static void ProvideInterstitial() { available++; }
    /// <summary>How many interstitials were shown in this run.</summary>
    public static int Shown { get { return shown; } }
}
