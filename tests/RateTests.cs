/*
 * Exercises SBRPopup's Rate, No and Later buttons in the ShopTest scene. It checks the opened
 * review URL, coin and gem rewards, stored answers, Facebook app events, ad showings and that each
 * popup destroys itself.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class RateTests : ShopTest
{
    [Fact]
    public void RatingOpensTheReviewPagePaysTheRewardAndLogsIt()
    {
        Services();
        PlayerPrefs.SetInt(SharedPreferences.coinsCount, 120);
        SBRPopup popup = Popup<SBRPopup>();

        popup.OnRateUsPressed();
        Host.Step();
        // The id is the appleGameID that Services puts on the plugin.
        Assert.Contains("id=987654321&", Assert.Single(Host.OpenedUrls));
        // With no SBR_coins or SBR_gems prefs set, rating adds 500 coins to the 120 and gives 10
        // gems.
        Assert.Equal(620, Coins);
        Assert.Equal(10, Gems);
        Assert.Equal("true", Pref(SharedPreferences.rateUs));
        Assert.Equal("Rate Us", Assert.Single(FB.LoggedAppEvents).Key);
        Assert.Equal("RateUs Button Pressed", FB.LoggedAppEvents[0].Value[AppEventParameterName.Description]);
        Assert.True(popup == null);

        PlayerPrefs.SetInt(SharedPreferences.SBR_coins, 50);
        PlayerPrefs.SetInt(SharedPreferences.SBR_gems, 3);
        Popup<SBRPopup>().OnRateUsPressed();
        // Once SBR_coins is 50 and SBR_gems is 3, rating pays exactly those: 620+50=670 and
        // 10+3=13.
        Assert.Equal(670, Coins);
        Assert.Equal(13, Gems);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void NoAndLaterRememberTheAnswerAndShowAnAd()
    {
        Services();
        // One Finished result is queued for each of the two ads, one from No and one from Later.
        Advertisement.Provide(ShowResult.Finished);
        Advertisement.Provide(ShowResult.Finished);
        SBRPopup no = Popup<SBRPopup>(), later = Popup<SBRPopup>();

        no.OnNoPressed();
        Assert.Equal("true", Pref(SharedPreferences.RateUsNoPressed));
        Assert.Equal(1, Advertisement.Shown);
        later.OnLaterPressed();
        Assert.Equal(2, Advertisement.Shown);
        Host.Step();
        Assert.True(no == null && later == null);
        Assert.Empty(Host.OpenedUrls);
        Assert.Equal(0, Coins);
        Assert.Empty(Host.Exceptions);
    }
}
