/*
 * Ad tests that queue show results with Advertisement.Provide and count the shows through
 * Advertisement.Shown and AppLovin.Shown. Each popup needs a Host.Step before its start-up runs.
 * Rewards are read back from Coins and the "Reward" pref.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class AdsTests : ShopTest
{
    [Fact]
    public void StartupAdShowsAndMoreCoinsPaysAfterAFinishedVideo()
    {
        Services();
        Advertisement.Provide(ShowResult.Finished);
        ShowAdsScript ads = Popup<ShowAdsScript>();
        Host.Step();
        Assert.Equal(1, Advertisement.Shown);

        // Seeding "old" shows that a skipped video clears the stored reward to "" instead of
        // leaving it.
        PlayerPrefs.SetString("Reward", "old");
        Advertisement.Provide(ShowResult.Skipped);
        ads.callMoreCoinsFun();
        Assert.Equal(0, Coins);
        Assert.Equal("", Pref("Reward"));
        Advertisement.Provide(ShowResult.Finished);
        ads.callMoreCoinsFun();
        Assert.Equal(100, Coins);
        Assert.Equal("coin", Pref("Reward"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ClosingOffersAndTheRestaurantMapShowAnAdElseAnAppLovinOne()
    {
        // One interstitial is provided, so the restaurant map can fall back to AppLovin once and
        // only once.
        AppLovin.ProvideInterstitial();
        Services();
        Advertisement.Provide(ShowResult.Finished);
        // Two finished results cover the two Unity ads expected: one from closing the ads popup
        // and one from cancelling the offer.
        Advertisement.Provide(ShowResult.Finished);

        AdsPopup adsPopup = Popup<AdsPopup>(p => p.AdsPopupText = p.gameObject.AddComponent<Text>());
        Host.Step();
        Assert.StartsWith("We'r displaying Ads", adsPopup.AdsPopupText.text);
        adsPopup.CloseAdsPopup();
        SpecialOfferScript offer = Popup<SpecialOfferScript>();
        Host.Step();
        Assert.False(map.enabled);
        offer.CancelButton();
        Assert.True(map.enabled);
        Assert.Equal(2, Advertisement.Shown);

        var restaurants = new GameObject("Ads").AddComponent<RestaurantsLeyerAdsManager>();
        // Both Unity results are used up by now, so this show goes to the AppLovin interstitial;
        // the second call finds none left.
        restaurants.showAds();
        Assert.Equal(1, AppLovin.Shown);
        restaurants.showAds();
        Assert.Equal(1, AppLovin.Shown);
        Host.Step();
        // Destroyed objects compare equal to null, so both popups are gone by this frame.
        Assert.True(adsPopup == null && offer == null);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void NoAdOnceAdsAreRemoved()
    {
        AppLovin.ProvideInterstitial();
        Services();
        Advertisement.Provide(ShowResult.Finished);
        // With removeAds set, neither network shows and no coins are paid, though a result is
        // still ready.
        PlayerPrefs.SetString(SharedPreferences.removeAds, "true");

        Popup<ShowAdsScript>().callMoreCoinsFun();
        Host.Step();
        AdManager.Instance.ShowNormalAds();
        Assert.Equal(0, Advertisement.Shown + AppLovin.Shown);
        Assert.True(Advertisement.IsReady());
        Assert.Equal(0, Coins);
        Assert.Empty(Host.Exceptions);
    }
}
