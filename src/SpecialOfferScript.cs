/*
 * Special offer popup. While it is open, the MapController stays disabled. Buy starts purchase
 * item 11 and stores "NO" under canShowSpecialOffer. Cancel restores the map, shows normal ads and
 * removes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialOfferScript : MonoBehaviour
{


    private GameObject ObjectsToDisable;

    // Use this for initialization
    void Start()
    {
        GameObject.Find("MapController").GetComponent<MapController>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void BuyButton()
    {
        Debug.LogError("BUY SPECIAL OFFER");
        Purchaser.insatnce.BuyItesms(11);
        if (GameDataUniversalPlugin.Instance.isProVersion)
        {
            PlayerPrefs.SetString(SharedPreferences.canShowSpecialOffer, "NO");
        }
        else
        {
            PlayerPrefs.SetString(SharedPreferences.canShowSpecialOffer, "NO");

        }

    }

    public void CancelButton()
    {
        // Re-enables the map that Start disabled, before the popup destroys itself.
        GameObject.Find("MapController").GetComponent<MapController>().enabled = true;
        AdManager.Instance.ShowNormalAds();
        Destroy(gameObject);
    }
}
