/*
 * Builds the game's two scenes in code and drives them frame by frame. Main loads the loading
 * scene and logs its percentage until the scene index leaves 0. It then runs three kitchen frames
 * and logs each active customer's order. The builders add components in the order their Awake
 * methods need: the level and restaurant statics are set before MainGameController reads them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the game as the engine would: scene 0 (GameData, the settings and remote settings, the
/// loading bar) runs frame by frame until LoadingScript lets scene 1 in, the restaurant-0 kitchen,
/// whose customers' orders it prints.
/// </summary>
public static class Program
{
    /// <summary>The remote-settings server: SETTINGS_SERVER, else port 8080 of this machine.</summary>
    static readonly string SettingsServer = Environment.GetEnvironmentVariable("SETTINGS_SERVER") ?? "http://127.0.0.1:8080/";

    public static void Main()
    {
        Host.Reset();
        StoreViews.Register();
        RegisterScenes();
        Host.LoadScene(0);
        // Looked up while scene 0 is loaded; the check below reads it only while SceneIndex is
        // still 0, because this Text belongs to the loading scene.
        Text percent = GameObject.Find("Canvas/Percent").GetComponent<Text>();
        string shown = null;
        Host.RunUntil(() =>
        {
            // Logs only a changed text ending in 0%, such as 10%, 20% and so on up to 100%, so
            // each tenth is written once however many frames show it.
            if (Host.SceneIndex == 0 && percent.text != shown && percent.text.EndsWith("0%"))
            {
                shown = percent.text;
                Debug.Log("Loading " + shown);
            }
            return Host.SceneIndex != 0;
        }, 2000);
        Debug.Log("Scene " + Host.SceneIndex + " (" + Host.SceneName + ") is active");
        // CustomerController takes its first order in Start, so without these frames every printed
        // order would still be null.
        Host.Step(3);
        // A customer that found the queue empty deactivated itself, and FindObjectsOfType skips
        // inactive objects, so only customers holding an order are logged.
        foreach (CustomerController customer in UnityEngine.Object.FindObjectsOfType<CustomerController>())
            Debug.Log("Customer " + customer.name + " orders " + customer.order);
    }

    /// <summary>What the game's build settings list: 0 loading, 1 the restaurant.</summary>
    public static void RegisterScenes()
    {
        Host.RegisterScene(0, "Loading", BuildLoadingScene);
        Host.RegisterScene(1, "Restaurant", BuildKitchen);
    }

    static void BuildLoadingScene()
    {
        new GameObject("GameData").AddComponent<GameData>();
        // The game's managers live on across scenes.
        var managers = new GameObject("GameDataUniversalPlugin");
        UnityEngine.Object.DontDestroyOnLoad(managers);
        // unityAdID is left unset, so AdManager's Initialize call logs the missing game ID, no
        // Unity ad ever becomes ready and ShowNormalAds can only try AppLovin.
        var settings = managers.AddComponent<GameDataUniversalPlugin>();
        managers.AddComponent<InitScript>();
        managers.AddComponent<AdManager>();
        managers.AddComponent<FacebookManager>();
        managers.AddComponent<Purchaser>();
        settings.SBR = "";
        // File names are appended directly, so SETTINGS_SERVER needs a trailing slash.
        settings.serverUrl1 = SettingsServer + "sbr1.plist";
        settings.serverUrl2 = SettingsServer + "sbr2.plist";
        settings.serverUrl3 = SettingsServer + "sbr3.plist";
        new GameObject("SBR") { tag = "SBR" }.AddComponent<DoRatting>();
        new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        var canvas = new GameObject("Canvas");
        var bar = new GameObject("LoadingBar", typeof(Image));
        bar.transform.SetParent(canvas.transform);
        var percent = new GameObject("Percent", typeof(Text));
        percent.transform.SetParent(canvas.transform);
        var loading = new GameObject("Loading").AddComponent<LoadingScript>();
        loading.loadingTime = 2f;
        loading.loadingBar = bar.GetComponent<Image>();
        loading.percent = percent.GetComponent<Text>();
    }

    /// <summary>
    /// Restaurant 0's kitchen of level 1 (the level map is not in the build): stations for the main
    /// and appetizer bases and dishes, a plate each, a stove, the trash bin and three customers.
    /// </summary>
    static void BuildKitchen()
    {
        // Set before any kitchen component is added, because MainGameController.Awake reads both
        // as AddComponent runs it. Level 1 is not level 0, so the tutorial runs only if 1 is the
        // dressing-unlock level.
        MapController.selectedRestaurant = 0;
        LevelsController.selectedLevel = 1;
        new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0, 0, -10);
        // Customers find this object by the exact name GameController and call its TakeNextOrder
        // in their Start.
        new GameObject("GameController").AddComponent<MainGameController>();
        new GameObject("AudioController").AddComponent<AudioController>();
        GameObject tutorial = new GameObject("TutorialManager", typeof(TutorialControllerCook)) { tag = "tutorialManager" };
        var timers = new GameObject("Timers");
        timers.transform.SetParent(new GameObject("Canvas").transform);
        foreach (string name in new[] { "Green3_1", "Red3_1", "Green4_1", "Red4_1" })
        {
            var bar = new GameObject(name, typeof(Image));
            bar.transform.SetParent(timers.transform);
            new GameObject("Outline").transform.SetParent(bar.transform);
            bar.SetActive(false);
        }
        // The two dishes carry item IDs 3 and 4, the numbers receiveOrder checks to tell a main
        // plate from an appetizer plate.
        GameObject[] food = { Host.Asset("bun"), Host.Asset("roll"), Dish("3", "ingredient-main"), Dish("4", "ingredient-antree") };
        GameObject[] plates = { Item("pm1", -5, -1, "servingPlate-main", typeof(PlateHandler)), Item("pa1", -3, -1, "servingPlate-antree", typeof(PlateHandler)) };
        foreach (GameObject plate in plates) plate.SetActive(false);
        GameObject stove = new GameObject("sv1", typeof(CookingWareHandler_0));
        stove.transform.position = new Vector3(0, -1, 0);
        for (int i = 0; i < 4; i++)
        {
            // Stations stand at x = -5, -3, -1 and 1. Stations 1 and 2 feed the plates straight
            // above them at x = -5 and -3, and stations 3 and 4 feed the stove.
            var station = Item("st" + (i + 1), 2 * i - 5, -4, "ingredient", typeof(MainIngredientsHandler)).GetComponent<MainIngredientsHandler>();
            station.factoryID = i + 1;
            station.ingredientsArray = food;
            station.ingredientsPlacement = i < 2 ? new[] { plates[i] } : new[] { stove };
            station.tutorialManager = tutorial;
        }
        Item("bin", 5, -1, "trashbin", typeof(TrashBinController));
        // Customers stand at x = -3, 0 and 3 with y = 3; IsCloseTo needs a plate or drink within 1
        // unit of one.
        for (int i = 0; i < 3; i++) Item("customer" + (i + 1), 3 * i - 3, 3, "customer", typeof(CustomerController));
    }

    static GameObject Item(string name, float x, float y, string tag, System.Type script)
    {
        // Each item gets a Movmentchecking, so the one-drag lock covers the plates, stations, bin
        // and customers alike.
        var go = new GameObject(name, typeof(BoxCollider), typeof(SpriteRenderer), typeof(Movmentchecking), script) { tag = tag };
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>A dish prefab: cooks on the stove, then its mover lets it be dragged.</summary>
    static GameObject Dish(string id, string tag)
    {
        GameObject dish = Host.Asset(id);
        dish.tag = tag;
        dish.AddComponent<BoxCollider>().size = new Vector3(15, 50, 16);
        dish.AddComponent<SpriteRenderer>();
        dish.AddComponent<Animator>();
        dish.AddComponent<Movmentchecking>();
        dish.AddComponent<IngredientsCookHandler>();
        dish.AddComponent<IngredientMover>().enabled = false;
        return dish;
    }
}
