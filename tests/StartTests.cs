/*
 * Drives start-up through the test host: the loading scene's progress display and its hand-off to
 * scene 1, the start scene's store refusing unapproved purchases, the loading animation's timing
 * and a scene change by name. Each test advances simulated time or frames, checks what is visible
 * and asserts that the host recorded no exceptions.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void LoadingBarFillsThenSceneOneIsActivated()
    {
        Program.RegisterScenes();
        Host.LoadScene(0);
        Image bar = GameObject.Find("Canvas/LoadingBar").GetComponent<Image>();
        Text percent = GameObject.Find("Canvas/Percent").GetComponent<Text>();

        // After one second the bar reads 0.5, so loading runs about two seconds while scene 0
        // stays active.
        Host.Seconds(1f);
        Assert.Equal(0.5f, bar.fillAmount, 2);
        Assert.Equal("50%", percent.text);
        Assert.Equal(0, Host.SceneIndex);

        Assert.True(Host.RunUntil(() => Host.SceneIndex == 1, 100));
        // percent still holds the scene 0 Text and keeps its last value, although Find no longer
        // locates it once scene 1 has replaced that scene.
        Assert.Equal("100%", percent.text);
        Assert.Null(GameObject.Find("Canvas/Percent"));
        Host.Step(3);
        Assert.Equal(new[] { "1M", "1A", "1M,1D" }, Object.FindObjectsOfType<CustomerController>().Select(c => c.order));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheStartsStoreDeclinesUnpaidPurchases()
    {
        StoreViews.Register();
        Program.RegisterScenes();
        Host.LoadScene(0);
        Assert.True(Host.RunUntil(() => Host.SceneIndex == 1, 200));
        new GameObject("StaticSceneObjects");
        var store = (GameObject)Object.Instantiate(Resources.Load("StorePopUpNew 1"));
        store.transform.SetParent(new GameObject("Canvas").transform, false);
        Host.Step();

        // Neither product was approved with UnityPurchasing.ApprovePurchase, so both purchases
        // must leave coins and the combo flag untouched.
        store.GetComponent<CoinsStore>().BuyIAP(1);
        store.GetComponent<CoinsStore>().BuyIAP(7);
        Host.Step(2);
        Assert.Equal(0, PlayerPrefs.GetInt(SharedPreferences.coinsCount));
        Assert.NotEqual("true", PlayerPrefs.GetString(SharedPreferences.Combo_1_Purchased));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void LoadingScreenAdvancesEveryTenthOfASecondAndStopsOnTheLastSprite()
    {
        var sprites = new Sprite[4];
        for (int i = 0; i < sprites.Length; i++) sprites[i] = new Sprite { name = "frame" + i };
        var anim = new GameObject("Anim", typeof(Image));
        anim.GetComponent<Image>().sprite = sprites[0];
        var screen = new GameObject("LoadingScreen").AddComponent<LoadingScreen>();
        screen.LoadingImage = sprites;
        screen.Anim = anim;

        // Worked frames: 0.15 s passes one 0.1 s tick and shows frame 1; 0.35 s in total passes
        // three and reaches the last frame, which then holds however long time runs.
        Host.Seconds(0.15f);
        Assert.Same(sprites[1], anim.GetComponent<Image>().sprite);
        Host.Seconds(0.2f);
        Assert.Same(sprites[3], anim.GetComponent<Image>().sprite);
        Host.Seconds(3f);
        Assert.Same(sprites[3], anim.GetComponent<Image>().sprite);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ScreenChangerLoadsTheNamedSceneOnTheNextFrame()
    {
        Host.RegisterScene(3, "LevelsLayer", () => new GameObject("LevelsMap"));
        var changer = new GameObject("Changer").AddComponent<ScreenChanger>();

        changer.LoadScene("LevelsLayer");
        // The load waits for the next Step, which also removes the changer along with the old
        // scene.
        Assert.Equal("", Host.SceneName);
        Host.Step();
        Assert.Equal("LevelsLayer", Host.SceneName);
        Assert.NotNull(GameObject.Find("LevelsMap"));
        Assert.Null(GameObject.Find("Changer"));
    }
}
