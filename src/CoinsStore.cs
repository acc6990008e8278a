/*
 * Runs the coin and gem store popup: Awake initializes Unity Ads when supported, and Start hides
 * StaticSceneObjects until HideStore reactivates it and destroys the popup. Every frame, Update
 * greys out each combo button whose purchase flag is "true" and refreshes the coin and gem
 * counters from PlayerPrefs. Purchases go to Purchaser by id. GetStoreReward saves the requested
 * reward type and shows an ad, and AdCallbackhanler grants the reward only when that ad finishes.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CoinsStore : MonoBehaviour {
  private GameObject ObjectsToDisable;
  public Text coinsText;
  public Text GemsText;

  // Called automatically when the Store button is clicked:
  void Awake() {
    // Initialize Ads:
    if (Advertisement.isSupported) {
      Advertisement.Initialize(GameDataUniversalPlugin.Instance.unityAdID);
    } else {
      Debug.Log("Platform not supported");
    }
  }
  void Start ()
  {
    // We will disable the arrows for the delivery boys, so they don't overlap the popup.
    ObjectsToDisable = GameObject.Find("StaticSceneObjects");
    ObjectsToDisable.SetActive(false);
  }

  void Update()
  {
    // Combo1 Currently owned, Disable the combo button:
    if (PlayerPrefs.GetString(SharedPreferences.Combo_1_Purchased) == "true")
    {
      // Assumes an object named Combo1 with a Button in its children is in the scene for as long
      // as the flag is set.
      GameObject.Find("Combo1").GetComponentInChildren<Button>().interactable = false;
    }

    // Combo2 Currently owned, Disable the combo button:
    if (PlayerPrefs.GetString(SharedPreferences.Combo_2_Purchased) == "true")
    {
      GameObject.Find("Combo2").GetComponentInChildren<Button>().interactable = false;
    }

    if (PlayerPrefs.GetString(SharedPreferences.Combo_3_Purchased) == "true")
    {
      GameObject.Find("Combo3").GetComponentInChildren<Button>().interactable = false;
    }

    // Counters refresh every frame, so rewards written by AdCallbackhanler show up without any
    // other UI call.
    UpdateCoinsAndGems();
  }

  public void BuyIAP(int id)
  {
    Debug.LogError("Product  ID For Clicked Button is : "+id);
    Purchaser.insatnce.BuyItesms(id);

  }

  // We will update the UI text based on the IAP Purchases:
  void UpdateCoinsAndGems()
  {
    coinsText.text = PlayerPrefs.GetInt(SharedPreferences.coinsCount).ToString();
    GemsText.text = PlayerPrefs.GetInt(SharedPreferences.diamondsCount).ToString();
  }

  public void HideStore()
  {
    ObjectsToDisable.SetActive(true);
    Destroy(gameObject);
  }

  public void GetStoreReward(string RewardType) {

    Debug.Log("^^^ CALLING MORE COINS ^^^");
    // The reward type is kept in PlayerPrefs because the ad callback receives only a ShowResult
    // and must read back which reward to grant.
    PlayerPrefs.SetString("StoreReward", RewardType);

    ShowOptions options        = new ShowOptions();
    options.resultCallback     = AdCallbackhanler;

    if(Advertisement.IsReady()) {
      Debug.LogError("- Advertisement.isReady is True ");
      Advertisement.Show(null, options);
    } else {
      Debug.LogError("- Advertisement.isReady is FALSE ");
      // With no ad ready, the NoAdsPopUp prefab is loaded from Resources and parented under
      // Canvas, and nothing is rewarded.
      GameObject NoAdsPopUp = (GameObject) Instantiate(Resources.Load("NoAdsPopUp"));
      NoAdsPopUp.transform.SetParent(GameObject.Find("Canvas").transform, false);
    }
  }

  void AdCallbackhanler(ShowResult result) {
    switch (result) {
      case ShowResult.Finished:
        Debug.Log ("-- Ad Finished. Rewarding player...");
        // Example: a stored "coin" adds 100, so 250 coins become 350; "gems" adds 2 gems; any
        // other value grants nothing.
        if(PlayerPrefs.GetString("StoreReward", string.Empty) == "coin") {
          int coinsCountAds = PlayerPrefs.GetInt(SharedPreferences.coinsCount, 0);
          coinsCountAds += 100;
          PlayerPrefs.SetInt(SharedPreferences.coinsCount, coinsCountAds);
        } else if(PlayerPrefs.GetString("StoreReward", string.Empty) == "gems") {
          int gemsCount = PlayerPrefs.GetInt(SharedPreferences.diamondsCount, 0);
          gemsCount += 2;
          PlayerPrefs.SetInt(SharedPreferences.diamondsCount, gemsCount);
        }
      break;
      case ShowResult.Skipped:
        Debug.Log ("-- Ad Skipped");
        break;
      case ShowResult.Failed:
        Debug.Log ("-- Ad failed");
        break;
    }
  }
}
