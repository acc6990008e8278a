/*
 * Checks that coin, gem, unlock and remove-ads products are granted only once
 * UnityPurchasing.ApprovePurchase has approved them, looking afterwards at coins, gems, preference
 * flags, store buttons and logged app events. Purchases go through the store popup, the Purchaser
 * instance or the individual offer popups, and grants are checked after a Step. Further tests
 * cover the network check, restoring purchases on iPhone and rewarded ads, whose result is queued
 * with Advertisement.Provide before each request.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreTests : ShopTest
{
    CoinsStore OpenStore()
    {
        var store = (GameObject)Object.Instantiate(Resources.Load("StorePopUpNew 1"));
        store.transform.SetParent(canvas.transform, false);
        Host.Step();
        return store.GetComponent<CoinsStore>();
    }

    /// <summary>
    /// Returns the first Button under the object named "Combo" followed by the combo number.
    /// </summary>
    static Button ComboButton(int i) { return GameObject.Find("Combo" + i).GetComponentInChildren<Button>(); }

    [Fact]
    public void ABoughtComboGrantsItsCoinsGemsAndNoAdsAndLocksItsButton()
    {
        Services();
        CoinsStore store = OpenStore();
        // While the store is open the shared static scene objects are hidden; HideStore brings
        // them back.
        Assert.False(staticObjects.activeSelf);

        // Id 7 is the first combo; without approval the purchase grants nothing and its button
        // stays usable.
        store.BuyIAP(7);
        Host.Step(2);
        Assert.Equal(0, Coins);
        Assert.True(ComboButton(1).interactable);

        UnityPurchasing.ApprovePurchase(Purchaser.COMBO_1);
        store.BuyIAP(7);
        Host.Step(2);
        // The combo's 50000 coins and 1000 gems show on the store's own texts, its remove-ads flag
        // is set, and only its own button is locked.
        Assert.Equal("50000", store.coinsText.text);
        Assert.Equal("1000", store.GemsText.text);
        Assert.Equal("true", Pref(SharedPreferences.removeAds));
        Assert.False(ComboButton(1).interactable);
        Assert.True(ComboButton(2).interactable);
        Assert.Equal("IAP", FB.LoggedAppEvents[0].Key);

        store.HideStore();
        Host.Step();
        Assert.True(staticObjects.activeSelf);
        Assert.True(store == null);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EachProductGrantsItsCoinsGemsUnlocksAndFlags()
    {
        Services();
        // Spending three lives first lets the five-life purchase, id 19, be seen to restore the
        // count to five.
        InitScript.Instance.SpendLife(3);
        // Each row pairs a BuyItesms id with the product approved for it, the coins and gems it
        // should add and an optional preference it should set; ids 12 to 15 unlock restaurants 3,
        // 4, 1 and 2 in that order.
        var products = new (int id, string product, int coins, int gems, string key, string value)[]
        {
            (1, Purchaser.COINS_1500, 1500, 0, null, null), (2, Purchaser.COINS_5k, 5000, 0, null, null),
            (3, Purchaser.COINS_20k, 20000, 0, null, null), (4, Purchaser.GEMS_50, 0, 50, null, null),
            (5, Purchaser.GEMS_300, 0, 300, null, null), (6, Purchaser.GEMS_1500, 0, 1500, null, null),
            (7, Purchaser.COMBO_1, 50000, 1000, SharedPreferences.Combo_1_Purchased, "true"),
            (8, Purchaser.COMBO_2, 100000, 2500, SharedPreferences.Combo_2_Purchased, "true"),
            (9, Purchaser.COMBO_3, 200000, 5000, SharedPreferences.Combo_3_Purchased, "true"),
            (10, Purchaser.NO_ADDS, 0, 0, SharedPreferences.removeAds, "true"),
            (11, Purchaser.SpecialOffer, 10000, 100, SharedPreferences.isSpecialOfferPurchased, "true"),
            (12, Purchaser.LEVEL2, 0, 0, SharedPreferences.isRestaurant3Unlocked, "yes"),
            (13, Purchaser.LEVEL3, 0, 0, SharedPreferences.isRestaurant4Unlocked, "yes"),
            (14, Purchaser.LEVEL4, 0, 0, SharedPreferences.isRestaurant1Unlocked, "yes"),
            (15, Purchaser.LEVEL5, 0, 0, SharedPreferences.isRestaurant2Unlocked, "yes"),
            (16, Purchaser.UNLOCK_ALL_WORLDS, 0, 0, SharedPreferences.isAllRestaurantsUnlocked, "yes"),
            (17, Purchaser.GET_MORE_TIME, 0, 0, SharedPreferences.isTime30Purchased, "true"),
            (18, Purchaser.GET_UNLIMITED_TIME, 0, 0, SharedPreferences.isUnlimitedTimePurchased, "true"),
            (19, Purchaser.UPDATE_LIFE, 0, 0, SharedPreferences.isFiveLifePurchased, "true"),
            (20, Purchaser.GET_UNLIMITED_LIFES, 0, 0, SharedPreferences.isUnlimitedLifePurchased, "true"),
        };
        foreach (var p in products)
        {
            // Totals are read before each purchase, so every row checks only its own grant while
            // coins and gems accumulate across rows.
            int coins = Coins, gems = Gems;
            UnityPurchasing.ApprovePurchase(p.product);
            Purchaser.insatnce.BuyItesms(p.id);
            Host.Step();
            Assert.Equal(coins + p.coins, Coins);
            Assert.Equal(gems + p.gems, Gems);
            if (p.key != null) Assert.Equal(p.value, Pref(p.key));
            // After the five-life purchase the lives are spent again, so the final count of five
            // comes from the unlimited-lives purchase.
            if (p.id == 19) { Assert.Equal(5, Lives); InitScript.Instance.SpendLife(5); }
        }
        Assert.Equal(5, Lives);
        Assert.Equal("yes", Pref(SharedPreferences.isRestaurant1Unlocked));
        Assert.Equal(5, PlayerPrefs.GetInt(SharedPreferences.NoOfMaximumLife));
        Assert.Equal(20, FB.LoggedAppEvents.Count);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PopupButtonsBuyTheirProductsAndBoughtItemsAreNotBoughtAgain()
    {
        Services();
        // Approves the product, presses the popup control that buys it and runs one frame for the
        // grant.
        void Bought(string product, System.Action press) { UnityPurchasing.ApprovePurchase(product); press(); Host.Step(); }

        LifeTimeShop shop = Popup<LifeTimeShop>();
        Assert.False(map.enabled);
        Bought(Purchaser.UPDATE_LIFE, () => shop.OnPopupButtons("BuyLife01"));
        Bought(Purchaser.GET_UNLIMITED_LIFES, () => shop.OnPopupButtons("BuyLife02"));
        Bought(Purchaser.GET_MORE_TIME, () => shop.OnPopupButtons("BuyTime01"));
        Bought(Purchaser.GET_UNLIMITED_TIME, () => shop.OnPopupButtons("BuyTime02"));
        Assert.Equal("true", Pref(SharedPreferences.isFiveLifePurchased));
        Assert.Equal("true", Pref(SharedPreferences.isUnlimitedLifePurchased));
        Assert.Equal("true", Pref(SharedPreferences.isTime30Purchased));
        Assert.Equal("true", Pref(SharedPreferences.isUnlimitedTimePurchased));
        // With five lives already bought, buying UPDATE_LIFE again must not raise the maximum;
        // setting it to 3 first makes any change visible.
        PlayerPrefs.SetInt(SharedPreferences.NoOfMaximumLife, 3);
        Bought(Purchaser.UPDATE_LIFE, () => shop.OnPopupButtons("BuyLife01"));
        Assert.Equal(3, PlayerPrefs.GetInt(SharedPreferences.NoOfMaximumLife));
        shop.OnPopupButtons("Close");
        Host.Step();
        Assert.True(map.enabled);
        Assert.True(shop == null);

        Bought(Purchaser.SpecialOffer, () => Popup<SpPopup>().BuySpecialOffer());
        Assert.Equal(10000, Coins);
        // Clearing the flag lets the second special-offer popup buy again; that purchase also sets
        // canShowSpecialOffer to "NO".
        PlayerPrefs.SetString(SharedPreferences.isSpecialOfferPurchased, "");
        Bought(Purchaser.SpecialOffer, () => Popup<SpecialOfferScript>().BuyButton());
        Assert.Equal("true", Pref(SharedPreferences.isSpecialOfferPurchased));
        Assert.Equal("NO", Pref(SharedPreferences.canShowSpecialOffer));

        AWPopup worlds = Popup<AWPopup>();
        // The all-worlds popup hides the static objects only after a frame, while closing it shows
        // them again at once, without a step.
        Host.Step();
        Assert.False(staticObjects.activeSelf);
        Bought(Purchaser.UNLOCK_ALL_WORLDS, worlds.BuyAllWorld);
        Assert.Equal("yes", Pref(SharedPreferences.isAllRestaurantsUnlocked));
        worlds.CloseAwPopup();
        Assert.True(staticObjects.activeSelf);

        // The callback fills AdsPopupText with a Text added to the popup's own object.
        Bought(Purchaser.NO_ADDS, () => Popup<AdsPopup>(p => p.AdsPopupText = p.gameObject.AddComponent<Text>()).BuyRemoveAds());
        Assert.Equal(22000, Coins);
        Assert.Equal("false", Pref("fromAdsPopup"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void NoPurchaseIsMadeWithoutTheNetwork()
    {
        Services();
        UnityPurchasing.ApprovePurchase(Purchaser.COINS_1500);
        // Even an approved product is refused while the network is unreachable.
        Application.internetReachability = NetworkReachability.NotReachable;
        Purchaser.insatnce.BuyItesms(1);
        Host.Step();
        Assert.Equal(0, Coins);
        Assert.Equal("", Pref(SharedPreferences.InappIsPurchases));

        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Purchaser.insatnce.BuyItesms(1);
        Host.Step();
        Assert.Equal(1500, Coins);
    }

    [Fact]
    public void RestoreOnAppleResetsTheFlagsHandsBackOwnedItemsAndOffersAReload()
    {
        Program.RegisterScenes();
        Services();
        UnityPurchasing.ApprovePurchase(Purchaser.COMBO_2);
        Purchaser.insatnce.BuyItesms(8);
        // Combo 1 is marked bought only in preferences and never approved, while combo 2 is really
        // bought.
        PlayerPrefs.SetString(SharedPreferences.Combo_1_Purchased, "true");
        Host.Step();
        // Before the platform is set to iPhone, restoring changes nothing and shows no success
        // popup.
        Purchaser.insatnce.RestorePurchases();
        Host.Step();
        Assert.Equal("true", Pref(SharedPreferences.Combo_1_Purchased));
        Assert.Null(canvas.transform.Find("RestoreSucessPopUp(Clone)"));

        Application.platform = RuntimePlatform.IPhonePlayer;
        // On iPhone the owned flags are reset at once to "false" or "no"; after a frame combo 2,
        // which was really bought, comes back as "true" while combo 1, set only by hand, does not.
        Purchaser.insatnce.RestorePurchases();
        Assert.Equal("false", Pref(SharedPreferences.Combo_1_Purchased));
        Assert.Equal("false", Pref(SharedPreferences.Combo_2_Purchased));
        Assert.Equal("no", Pref(SharedPreferences.isAllRestaurantsUnlocked));
        Host.Step();
        Assert.Equal("true", Pref(SharedPreferences.Combo_2_Purchased));
        Assert.Equal("false", Pref(SharedPreferences.Combo_1_Purchased));

        // The success popup's button loads scene 1, which is why the scenes were registered first.
        canvas.transform.Find("RestoreSucessPopUp(Clone)").GetComponentInChildren<Button>().onClick.Invoke();
        Host.Step();
        Assert.Equal(1, Host.SceneIndex);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheStoresWatchAdRewardsComeOnlyWithAFinishedAd()
    {
        Services();
        CoinsStore store = OpenStore();
        // Each reward request uses the result queued just before it: a finished ad grants 100
        // coins or 2 gems, a skipped ad grants nothing.
        Advertisement.Provide(ShowResult.Finished);
        store.GetStoreReward("coin");
        Advertisement.Provide(ShowResult.Finished);
        store.GetStoreReward("gems");
        Advertisement.Provide(ShowResult.Skipped);
        store.GetStoreReward("coin");
        Assert.Equal(100, Coins);
        Assert.Equal(2, Gems);

        // With no result queued the store shows its no-ads popup and grants no coins.
        store.GetStoreReward("coin");
        Assert.NotNull(canvas.transform.Find("NoAdsPopUp(Clone)"));
        Assert.Equal(100, Coins);
        Assert.Empty(Host.Exceptions);
    }
}
