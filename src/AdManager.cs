using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the game's ads: a Unity ad when one is ready, else an AppLovin interstitial. MoreCoins is
/// a Unity video that pays 100 coins when watched to the end. No ad once ads are removed.
/// </summary>
public class AdManager : MonoBehaviour {

    public static AdManager Instance;

    void Awake() {
        Instance = this;
    }

    void Start() {
        if (Advertisement.isSupported) {
            Advertisement.Initialize(GameDataUniversalPlugin.Instance.unityAdID);
        }
        AppLovin.InitializeSdk();
        AppLovin.PreloadInterstitial(null);
    }

    bool AdsRemoved() {
        return PlayerPrefs.GetString(SharedPreferences.removeAds) == "true";
    }

    public void ShowNormalAds() {
        if (AdsRemoved()) {
            return;
        }
        if (Advertisement.IsReady()) {
            Advertisement.Show(null, new ShowOptions());
        }
        else if (AppLovin.HasPreloadedInterstitial(null)) {
            AppLovin.ShowInterstitial();
            AppLovin.PreloadInterstitial(null);
        }
    }

    public void ShowStartupAds() {
        ShowNormalAds();
    }

    public void MoreCoins() {
        if (AdsRemoved() || !Advertisement.IsReady()) {
            return;
        }
        ShowOptions options = new ShowOptions();
        options.resultCallback = MoreCoinsResult;
        Advertisement.Show(null, options);
    }

    void MoreCoinsResult(ShowResult result) {
        if (result == ShowResult.Finished) {
            PlayerPrefs.SetInt(SharedPreferences.coinsCount, PlayerPrefs.GetInt(SharedPreferences.coinsCount) + 100);
            PlayerPrefs.SetString("Reward", "coin");
        }
    }
}
