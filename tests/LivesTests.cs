/*
 * Tests lives across three popups. LooseLife spends a life and loads the level map. LifeController
 * draws hearts from the life count, the saved maximum and the unlimited-lives flag. NoLifePopup
 * refills lives with gems or an ad, and otherwise sends the player on to buy diamonds, the store
 * or a notice. Each test calls Services first. It then opens the component with Popup, whose
 * action fills the fields the component needs, and reads the results back through Lives, Gems and
 * Pref.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class LivesTests : ShopTest
{
    [Fact]
    public void QuittingALevelSpendsALifeAndLoadsTheLevelMap()
    {
        // Scene 2 is registered as LevelsLayer with a LevelsMap object, so the load that follows
        // can be checked by name.
        Host.RegisterScene(2, "LevelsLayer", () => new GameObject("LevelsMap"));
        Services();
        var splash = new GameObject("LoadingSplash");
        splash.SetActive(false);
        LooseLife popup = Popup<LooseLife>(p => p.loadingSplash = splash);
        // Setting the time scale to 0 first shows that OKButtonPressed sets it back to 1.
        Time.timeScale = 0;

        popup.OKButtonPressed();
        // One life is spent, leaving 2.
        Assert.Equal(2, Lives);
        Assert.True(splash.activeSelf);
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        // The target scene is stored in prefs and loads on the next step, not inside the button
        // call.
        Assert.Equal("LevelsLayer", Pref(SharedPreferences.SceneToBeLoaded));
        Host.Step();
        Assert.Equal("LevelsLayer", Host.SceneName);
        Assert.NotNull(GameObject.Find("LevelsMap"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void HeartsShowLivesUpToTheMaximumOrAllWithUnlimitedLives()
    {
        Services();
        // Each sprite is named with one character, so Shown can spell the heart row as a string.
        Sprite Named(string n) => new Sprite { name = n };
        var lives = Popup<LifeController>(c =>
        {
            c.Heart = Enumerable.Range(0, 5).Select(i => new GameObject("Heart" + i, typeof(Image))).ToArray();
            c.HeartBtn = new GameObject("HeartBtn", typeof(Image));
            c.HeartOn = Named("O"); c.HeartOff = Named("x"); c.HeartNotUsed = Named("-"); c.UnlimitedHeartBtn = Named("U");
        });
        string Shown() => string.Concat(lives.Heart.Select(h => h.GetComponent<Image>().sprite.name));

        foreach (int max in new[] { 3, 5 })
        {
            PlayerPrefs.SetInt(SharedPreferences.NoOfMaximumLife, max);
            // Spending 5 empties the lives before each pass, whatever the maximum.
            InitScript.Instance.SpendLife(5);
            for (int life = 0; life <= max; life++)
            {
                Host.Step();
                // Worked example: max 3, life 1 gives "Oxx--", meaning one heart on, two off and
                // two unused slots.
                string expected = new string('O', life) + new string('x', max - life) + new string('-', 5 - max);
                Assert.Equal(expected, Shown());
                // The last AddLife, at life == max, does not go past the maximum, as the check
                // after the loop shows.
                InitScript.Instance.AddLife(1);
            }
            Assert.Equal(max, Lives);
        }

        InitScript.Instance.SpendLife(5);
        PlayerPrefs.SetString(SharedPreferences.isUnlimitedLifePurchased, "true");
        Host.Step();
        // With unlimited lives bought, all five hearts show on even at 0 lives, and the button
        // shows the unlimited sprite.
        Assert.Equal("OOOOO", Shown());
        Assert.Equal("U", lives.HeartBtn.GetComponent<Image>().sprite.name);
        Assert.Empty(Host.Exceptions);
    }

    NoLifePopup OpenNoLifePopup(string scene)
    {
        // The popup reads this scene name. The test then checks levels after LevelsLayer and map
        // after RestaurantsLayer.
        PlayerPrefs.SetString(SharedPreferences.CurrentScene, scene);
        // WatchAdBtn is parented under the popup, so hiding or destroying the popup affects it
        // too.
        return Popup<NoLifePopup>(p => { p.WatchAdBtn = new GameObject("WatchAd"); p.WatchAdBtn.transform.SetParent(p.transform); });
    }

    [Fact]
    public void FiveGemsRefillTheLivesElseTheDiamondsPopupOrTheStoreOpens()
    {
        Services();
        InitScript.Instance.SpendLife(3);
        PlayerPrefs.SetInt(SharedPreferences.diamondsCount, 7);
        NoLifePopup popup = OpenNoLifePopup("LevelsLayer");
        Assert.False(levels.enabled);
        // 7 gems pay 5 and leave 2. Lives go from 0 to 3, the popup is destroyed, and levels is
        // enabled again.
        popup.OnBuyWithGems();
        Host.Step();
        Assert.Equal(2, Gems);
        Assert.Equal(3, Lives);
        Assert.True(popup == null);
        Assert.True(levels.enabled);

        InitScript.Instance.SpendLife(3);
        // With only 2 gems from RestaurantsLayer, an AddDiamondsPopup is instantiated on the
        // canvas.
        OpenNoLifePopup("RestaurantsLayer").OnBuyWithGems();
        Assert.True(map.enabled);
        Assert.NotNull(canvas.transform.Find("AddDiamondsPopup(Clone)"));

        // From LevelsLayer with 2 gems, the store opens and shows "2", and nothing is spent.
        OpenNoLifePopup("LevelsLayer").OnBuyWithGems();
        Host.Step();
        Transform store = canvas.transform.Find("StorePopUpNew 1(Clone)");
        Assert.Equal("2", store.Find("Gems").GetComponent<Text>().text);
        Assert.Equal(2, Gems);
        Assert.Equal(0, Lives);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AFinishedAdGivesALifeThenAnAppLovinAdElseTheNoAdsNotice()
    {
        Services();
        InitScript.Instance.SpendLife(3);
        // Ad results are queued in order: the first show is Skipped and gives no life, and the
        // second is Finished.
        Advertisement.Provide(ShowResult.Skipped);
        Advertisement.Provide(ShowResult.Finished);
        OpenNoLifePopup("LevelsLayer").OnWatchAds();
        Assert.Equal(0, Lives);
        Assert.Equal("true", Pref("AdShown"));
        NoLifePopup again = OpenNoLifePopup("LevelsLayer");
        // Once an ad has been shown, a reopened popup hides its watch-ad button.
        Assert.False(again.WatchAdBtn.activeSelf);
        again.OnWatchAds();
        Assert.Equal(1, Lives);

        // With the queued Unity ad results used up, an AppLovin interstitial is shown once and
        // gives the life.
        AppLovin.ProvideInterstitial();
        OpenNoLifePopup("LevelsLayer").OnWatchAds();
        Assert.Equal(2, Lives);
        Assert.Equal(1, AppLovin.Shown);

        var notice = new GameObject("NoAdsPopUp");
        var panel = new GameObject("Panel");
        panel.transform.SetParent(notice.transform);
        panel.SetActive(false);
        // With no ad of either kind, the Panel under NoAdsPopUp is activated and lives stay at 2.
        OpenNoLifePopup("LevelsLayer").OnWatchAds();
        Assert.True(panel.activeSelf);
        Assert.Equal(2, Lives);
        Assert.Empty(Host.Exceptions);
    }
}
