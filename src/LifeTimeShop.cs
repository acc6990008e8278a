/*
 * Shop popup for life and time purchases that disables the map's MapController while it is open.
 * Each buy button starts an in-app purchase by numeric item index, unless the matching PlayerPrefs
 * flag already reads "true". Any other button name re-enables the map and destroys the popup. An
 * info button stores its id and hands off to a newly loaded info popup.
 */
using System;
using UnityEngine;

public class LifeTimeShop : MonoBehaviour
{
    void OnEnable() {
        GameObject.Find("MapController").GetComponent<MapController>().enabled = false;
    }
    public void OnPopupButtons(string BtnName) {
        // Buttons are matched by name prefix with ordinal comparison, so a name such as "BuyLife01
        // (1)" behaves the same as "BuyLife01".
        if (BtnName.StartsWith("BuyLife01", StringComparison.Ordinal))
        {
            if (PlayerPrefs.GetString(SharedPreferences.isFiveLifePurchased) != "true")
            {
                Purchaser.insatnce.BuyItesms(19);
            }
        }
        else if (BtnName.StartsWith("BuyLife02", StringComparison.Ordinal))
        {
            if (PlayerPrefs.GetString(SharedPreferences.isUnlimitedLifePurchased) != "true")
            {
                Purchaser.insatnce.BuyItesms(20);
            }
        }
        else if (BtnName.StartsWith("BuyTime01", StringComparison.Ordinal))
        {
            if (PlayerPrefs.GetString(SharedPreferences.isTime30Purchased) != "true")
            {
                Purchaser.insatnce.BuyItesms(17);
            }
        }
        else if (BtnName.StartsWith("BuyTime02", StringComparison.Ordinal))
        {
            if (PlayerPrefs.GetString(SharedPreferences.isUnlimitedTimePurchased) != "true")
            {
                Purchaser.insatnce.BuyItesms(18);
            }
        }
        else
        {
            // The map is re-enabled before the popup is destroyed; without this step the map would
            // stay disabled after closing.
            GameObject.Find("MapController").GetComponent<MapController>().enabled = true;
            Destroy(gameObject);
        }
    }
    public void OnInfoButtons(int InfoID) {
        // The id is saved before the info popup is created, which lets that popup read it when it
        // starts.
        PlayerPrefs.SetInt(SharedPreferences.InfoPopupID, InfoID);
        Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        GameObject Panel = Resources.Load("InfoPopup") as GameObject;
        GameObject _Panel = Instantiate(Panel);
        _Panel.transform.SetParent(canvas.gameObject.transform, false);

        // This path destroys the shop without re-enabling MapController, so the map stays disabled
        // while the info popup is showing.
        Destroy(gameObject);
    }
    
    void OnCollisionEnter(Collision button) {
        if (button.gameObject.name == "Close") {
            this.gameObject.SetActive(false);
        }
    }
}
