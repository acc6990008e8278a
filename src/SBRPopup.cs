/*
 * Handles the rate-us popup's three buttons. Rating stores the rateUs flag, opens a review page
 * built from the configured game ID, logs an analytics event, and adds the SBR_coins and SBR_gems
 * bonuses to the saved totals, using 500 and 10 when the bonuses are unset. It then destroys the
 * popup.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;

public class SBRPopup : MonoBehaviour
{
  public void OnRateUsPressed()
  {
    PlayerPrefs.SetString(SharedPreferences.rateUs, "true");

    Debug.LogError("InCAse Url needs to be changed.");
    Application.OpenURL("http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id="+GameDataUniversalPlugin.Instance.appleGameID+"&pageNumber=0&sortOrdering=2&type=Purple+Software&mt=8");

    FacebookManager.Instance.FBAnalyticsRated("Rate Us", "RateUs Button Pressed");

    int coincount = 0;
    coincount = PlayerPrefs.GetInt(SharedPreferences.coinsCount, 0);
    // Example: 120 saved coins with no SBR_coins stored become 620.
    coincount += PlayerPrefs.GetInt(SharedPreferences.SBR_coins,500);
    PlayerPrefs.SetInt(SharedPreferences.coinsCount, coincount);

    int diamondscount = 0;
    diamondscount = PlayerPrefs.GetInt(SharedPreferences.diamondsCount, 0);
    diamondscount += PlayerPrefs.GetInt(SharedPreferences.SBR_gems,10);
    PlayerPrefs.SetInt(SharedPreferences.diamondsCount, diamondscount);

    Destroy(gameObject);
  }

  public void OnNoPressed()
  {
    // No and Later behave the same: each sets RateUsNoPressed, closes the popup and shows normal
    // ads.
    PlayerPrefs.SetString(SharedPreferences.RateUsNoPressed, "true");
    Destroy(gameObject);
    AdManager.Instance.ShowNormalAds();
  }

  public void OnLaterPressed()
  {
    PlayerPrefs.SetString(SharedPreferences.RateUsNoPressed, "true");
    Destroy(gameObject);
    AdManager.Instance.ShowNormalAds();
  }
}
