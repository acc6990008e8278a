/*
 * Shows the remove-ads message saved in PlayerPrefs, or a built-in default, and offers purchase 10
 * or closing, which shows normal ads before destroying the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsPopup : MonoBehaviour {
  public Text AdsPopupText;

  void Start () {
    AdsPopupText.text = PlayerPrefs.GetString(SharedPreferences.newRemoveAdsText, "We'r displaying Ads in order to keep Our Bistro Food Game FREE to play. You can remove ads forever and support our efforts for only $0.99."); 
  }

  public void BuyRemoveAds() {

    // Set before the purchase call, so the flag already marks this popup as the source when buying
    // begins.
    PlayerPrefs.SetString("fromAdsPopup", "true");
    Purchaser.insatnce.BuyItesms(10);

  }
  public void CloseAdsPopup() {
    AdManager.Instance.ShowNormalAds();
    Destroy(gameObject);

  }
}
