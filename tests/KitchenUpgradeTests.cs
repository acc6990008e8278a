/*
 * Drives the kitchen-upgrade tutorial on level 3 of restaurant 0 through its Next button and
 * checks the text, arrow, upgrade button, wallet and saved upgrade level after each click.
 * BuildLevel builds the scene inside Host.Build and writes coins and diamonds only after the first
 * frame. TapNext waits for Next to become clickable before pressing it. Each test calls
 * BuildLevel, then startUGTutorial, and each later step depends on the clicks before it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class KitchenUpgradeTests : GameTest
{
    /// <summary>
    /// The prefs key whose integer the tests read as the kitchen's upgrade level. When it is unset,
    /// the theory reads it with a default of 1.
    /// </summary>
    static readonly string LevelKey = SharedPreferences.mainIngredientsMaxCounts[0, 0];
    GameObject panel, img, arrow, upgradeBtn, buyCoinsPopup;
    TutorialKitchenUpgrade tutorial;
    Text text;
    Image fill;
    Button next;

    /// <summary>Level 3 of restaurant 0 with the tutorial's canvas; the wallet fills during the level.</summary>
    void BuildLevel(int upgradeLevel, int coins, int diamonds)
    {
        MapController.selectedRestaurant = 0;
        LevelsController.selectedLevel = 2;
        new GameObject("GameData").AddComponent<GameData>();
        // Level 1 is never written, so a fresh level reads as 1 through the default.
        if (upgradeLevel > 1) PlayerPrefs.SetInt(LevelKey, upgradeLevel);
        Host.Build(() =>
        {
            panel = new GameObject("KitchenUpgradeController", typeof(KitchenUpgradeController));
            panel.SetActive(false);
            // The controller's kitchenUpgradePanel is the inactive panel built above. The first
            // test checks that startUGTutorial activates it.
            new GameObject("GameController").AddComponent<MainGameController>().kitchenUpgradePanel = panel;
            img = new GameObject("Kitchen_UG_Img");
            text = new GameObject("Text").AddComponent<Text>();
            text.transform.SetParent(img.transform);
            var nextObject = new GameObject("Next");
            nextObject.transform.SetParent(img.transform);
            fill = nextObject.AddComponent<Image>();
            next = nextObject.AddComponent<Button>();
            img.SetActive(false);
            arrow = new GameObject("Arrow");
            upgradeBtn = new GameObject("UpgradeBtn");
            buyCoinsPopup = new GameObject("BuyCoinsPopup");
            buyCoinsPopup.SetActive(false);
            tutorial = new GameObject("KitchenUGTutorial").AddComponent<TutorialKitchenUpgrade>();
            tutorial.arrow = arrow;
            tutorial.Kitchen_UG_Img = img;
            tutorial.UGBtn = upgradeBtn;
            tutorial.BuyCoinsPopup = buyCoinsPopup;
            // Wiring Next to nextStep lets onClick.Invoke advance the tutorial the way a tap on
            // the button would.
            next.onClick.AddListener(tutorial.nextStep);
        });
        Host.Step();
        // Coins and diamonds are written between two steps, after the level's first frame, so the
        // wallet fills during the level as the summary says.
        PlayerPrefs.SetInt(SharedPreferences.coinsCount, coins);
        PlayerPrefs.SetInt(SharedPreferences.diamondsCount, diamonds);
        Host.Step();
    }

    /// <summary>The player taps Next as soon as its fill lets them.</summary>
    void TapNext()
    {
        // RunUntil is bounded by 200. The assert fails the test if the fill never makes Next
        // interactable, rather than letting it click a locked button.
        Assert.True(Host.RunUntil(() => next.interactable, 200));
        next.onClick.Invoke();
    }

    [Fact]
    public void FirstUpgradeIsBoughtAndTheNextLevelHasTwoMainBases()
    {
        // Worked case: 1200 coins at level 1. The purchase leaves 200 coins and level 2.
        BuildLevel(1, 1200, 0);
        tutorial.startUGTutorial();
        Assert.True(panel.activeSelf && img.activeSelf);
        Assert.False(arrow.activeSelf);
        Assert.StartsWith("Congratz!! You have successfully completed the 3rd level", text.text);
        Assert.Equal(0f, fill.fillAmount);
        // The fill locks Next: it is still locked at 1.45 s and open with a full fill by 1.7 s.
        Host.Seconds(1.45f);
        Assert.False(next.interactable);
        Host.Seconds(0.25f);
        Assert.True(next.interactable);
        Assert.Equal(1f, fill.fillAmount);

        next.onClick.Invoke();
        Assert.StartsWith("You can use Coins To Get Your First Upgrade", text.text);
        Assert.True(arrow.activeSelf);
        iTween punch = arrow.GetComponent<iTween>();
        // The arrow gets a punch tween on its position, 40 units up, with time 15.
        Assert.Equal(("punch", "position", new Vector3(0, 40, 0), 15f), (punch.type, punch.method, punch.amount, punch.time));
        // Next is locked again after every step, which is why later clicks go through TapNext.
        Assert.False(next.interactable);

        TapNext();
        Assert.False(arrow.activeSelf);
        Assert.Equal("scale", upgradeBtn.GetComponent<iTween>().method);
        Assert.StartsWith("Successfully Upgraded... Enjoy The Game", text.text);
        Assert.Equal(2, PlayerPrefs.GetInt(LevelKey));
        // 1200 - 1000 = 200: the first upgrade costs 1000 coins.
        Assert.Equal(200, PlayerPrefs.GetInt(SharedPreferences.coinsCount));
        Assert.False(buyCoinsPopup.activeSelf);

        TapNext();
        Assert.False(img.activeSelf);
        // After the last Next, both tutorial flags are stored as "false".
        Assert.Equal("false", PlayerPrefs.GetString("UGTutorialEnabled"));
        Assert.Equal("false", PlayerPrefs.GetString("kitchenUGTut"));

        // The following level (index 3) loads scene 2, and its controller reads the bought level
        // as a main-base maximum of 2.
        LevelsController.selectedLevel = 3;
        Host.RegisterScene(2, "Restaurant-0", () => new GameObject("GameController").AddComponent<MainGameController>());
        Host.LoadScene(2);
        Host.Step();
        Assert.Equal(2, MainGameController.mainIngredientsInfo[0].MaxCount);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(1, 999, 9, 1, "You don't have enough Coins to Upgrade", true)]
    [InlineData(2, 1000, 5, 3, "Successfully Upgraded", false)]
    [InlineData(2, 5000, 4, 2, "You don't have enough Coins and Diamonds to Upgrade", true)]
    [InlineData(3, 5000, 50, 3, "You are already Fully Upgraded", false)]
    public void StepTwoBuysOnlyWhatTheWalletCoversElseOffersCoins(int level, int coins, int diamonds, int levelAfter, string says, bool buyPopup)
    {
        BuildLevel(level, coins, diamonds);
        tutorial.startUGTutorial();
        TapNext();
        TapNext();
        Assert.Contains(says, text.text);
        Assert.Equal(buyPopup, buyCoinsPopup.activeSelf);
        Assert.Equal(levelAfter, PlayerPrefs.GetInt(LevelKey, 1));
        // Only the second row buys: going from level 2 costs 1000 coins and 5 diamonds, so 1000
        // and 5 leave 0 and 0. The other rows keep the wallet as it was, and two of them open the
        // buy-coins popup.
        bool bought = levelAfter > level;
        Assert.Equal(bought ? coins - 1000 : coins, PlayerPrefs.GetInt(SharedPreferences.coinsCount));
        Assert.Equal(bought ? diamonds - 5 : diamonds, PlayerPrefs.GetInt(SharedPreferences.diamondsCount));
        Assert.Empty(Host.Exceptions);
    }
}
