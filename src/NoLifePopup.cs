/*
 * Popup shown when the player is out of lives. While it is open, it disables the active scene's
 * controller, chosen by the CurrentScene value in PlayerPrefs: MapController for RestaurantsLayer
 * and LevelsController for LevelsLayer. Each path that destroys the popup re-enables that
 * controller first. Lives can be bought for 5 diamonds, which adds the stored maximum, or earned
 * through a rewarded Unity ad, with an AppLovin interstitial as the fallback. Both ad SDKs are
 * initialised every time the popup is enabled.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class NoLifePopup : MonoBehaviour
{

    public GameObject WatchAdBtn;

    void OnEnable()
    {
        // In any scene other than these two, neither controller is touched.
        if (PlayerPrefs.GetString(SharedPreferences.CurrentScene) == "RestaurantsLayer")
        {
            GameObject.Find("MapController").GetComponent<MapController>().enabled = false;
        }
        else if (PlayerPrefs.GetString(SharedPreferences.CurrentScene) == "LevelsLayer")
        {
            GameObject.Find("LevelsController").GetComponent<LevelsController>().enabled = false;
        }
        if (Advertisement.isSupported)
        {
            // The second argument, false, initialises Unity Ads outside test mode.
            Advertisement.Initialize(GameDataUniversalPlugin.Instance.unityAdID, false);
        }
        else
        {
            Debug.Log("Platform not supported");
        }
        AppLovin.InitializeSdk();
        AppLovin.PreloadInterstitial(null);


        // "AdShown" is set when a Unity ad is shown and is not cleared in this class, so once it
        // is set, the watch-ad button stays hidden on every later opening.
        if (PlayerPrefs.GetString("AdShown") == "true")
        {
            WatchAdBtn.SetActive(false);
        }
    }
    public void OnBuyWithGems()
    {
        if (PlayerPrefs.GetInt(SharedPreferences.diamondsCount) >= 5)
        {
            // The balance is read again and written back 5 lower, so 12 becomes 7; with fewer than
            // 5 diamonds nothing is deducted.
            PlayerPrefs.SetInt(SharedPreferences.diamondsCount, (PlayerPrefs.GetInt(SharedPreferences.diamondsCount) - 5));
            // The number of lives added is the stored maximum, not one.
            InitScript.Instance.AddLife(PlayerPrefs.GetInt(SharedPreferences.NoOfMaximumLife));
            CloseLifePopup();
        }
        else
        {
            if (PlayerPrefs.GetString(SharedPreferences.CurrentScene) == "RestaurantsLayer")
            {
                GameObject.Find("MapController").GetComponent<MapController>().enabled = true;
            }
            else if (PlayerPrefs.GetString(SharedPreferences.CurrentScene) == "LevelsLayer")
            {
                GameObject.Find("LevelsController").GetComponent<LevelsController>().enabled = true;
            }
            // When diamonds are short, the controller is re-enabled and the popup is destroyed,
            // and then a purchase popup is loaded from Resources: the diamond popup on the map
            // scene, the store popup on the levels scene. Destroy takes effect at the end of the
            // frame, so the lines below still run.
            Destroy(gameObject);
            if (PlayerPrefs.GetString(SharedPreferences.CurrentScene) == "RestaurantsLayer")
            {
                Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
                GameObject DiamondAddPopup = Resources.Load("AddDiamondsPopup") as GameObject;
                GameObject _DiamondAddPopup = Instantiate(DiamondAddPopup);
                _DiamondAddPopup.transform.SetParent(canvas.gameObject.transform, false);
            }
            else if (PlayerPrefs.GetString(SharedPreferences.CurrentScene) == "LevelsLayer")
            {
                Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
                GameObject StoreOBj = Resources.Load("StorePopUpNew 1") as GameObject;
                GameObject _StoreOBj = Instantiate(StoreOBj);
                _StoreOBj.transform.SetParent(canvas.gameObject.transform, false);
            }
        }
    }
    public void OnWatchAds()
    {
        ShowAdForLife();
    }
    public void CloseLifePopup()
    {
        if (PlayerPrefs.GetString(SharedPreferences.CurrentScene) == "RestaurantsLayer")
        {
            GameObject.Find("MapController").GetComponent<MapController>().enabled = true;
        }
        else if (PlayerPrefs.GetString(SharedPreferences.CurrentScene) == "LevelsLayer")
        {
            GameObject.Find("LevelsController").GetComponent<LevelsController>().enabled = true;
        }
        Destroy(gameObject);
    }
    #region "----ADS----"
    public void ShowAdForLife()
    {
        ShowOptions options = new ShowOptions();
        // A life from a Unity ad is granted only in this callback and only when the result is
        // Finished.
        options.resultCallback = AdCallbackhanler;
        if (Advertisement.IsReady())
        {
            Debug.Log("- Advertisement.isReady is True ");
            Advertisement.Show(null, options);
            // The flag is written straight after Show, whatever the ad's result turns out to be.
            PlayerPrefs.SetString("AdShown", "true");
        }
        else if (AppLovin.HasPreloadedInterstitial(null))
        {
            Debug.Log("- Advertisement.isReady is FALSE ");
            AppLovin.ShowInterstitial();
            // The AppLovin path grants one life as soon as the interstitial is shown, without
            // waiting for any result.
            InitScript.Instance.AddLife(1);
        }
        else
        {
            // When neither network is ready, the first child of NoAdsPopUp is activated and this
            // popup stays open.
            GameObject.Find("NoAdsPopUp").transform.GetChild(0).gameObject.SetActive(true);

        }
    }
    void AdCallbackhanler(ShowResult result)
    {
        switch (result)
        {
            // Skipped and Failed only log, so the player gets nothing from those outcomes.
            case ShowResult.Finished:
                Debug.Log("-- Ad Finished. Rewarding player...");
                InitScript.Instance.AddLife(1);
                break;
            case ShowResult.Skipped:
                Debug.Log("-- Ad Skipped");
                break;
            case ShowResult.Failed:
                Debug.Log("-- Ad failed");
                break;
        }
    }
    #endregion
}
