/*
 * Builds restaurant 0's kitchen inside Host.Build from named objects, registered assets and the
 * game's components. It then plays levels through Tap, Drag, Host.Step and Host.Seconds.
 * Assertions read back plate contents, cloned dish names, timer bars, MainGameController's item
 * counters, tutorial steps and coins saved in PlayerPrefs. Level, restaurant, max counts and
 * upgrades are set through statics and prefs before Kitchen runs, because the game reads them
 * while the kitchen is built. A test that needs a second kitchen calls Host.Reset first.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Restaurant 0's kitchen (stoves), played by touches and frames.</summary>
public class Kitchen0Tests : GameTest
{
    // Stations along the bottom, plates and stoves above them, customers at the top.
    static readonly Vector3 St1 = P(-7, -4), St2 = P(-5, -4), St3 = P(-3, -4), St4 = P(-1, -4),
        Dr1 = P(1, -4), Dr2 = P(3, -4), Dr3 = P(5, -4), SoSt = P(7, -4),
        Pm1 = P(-7, -1.5f), Pm2 = P(-7, 0.5f), Pa1 = P(-5, -1.5f), Sm1 = P(-3, -1.5f), Sm2 = P(-3, 0.5f),
        Sa1 = P(-1, -1.5f), Cup = P(1, -1.5f), Bin = P(3, 0.5f), Spot = P(7, -1.5f),
        C1 = P(-4, 3.5f), C2 = P(0, 3.5f);
    /// <summary>
    /// Every layout point lies on z 0; the camera is built at z -10.
    /// </summary>
    static Vector3 P(float x, float y) { return new Vector3(x, y, 0); }

    /// <summary>
    /// Set while the kitchen is built, so they are valid only after Kitchen has run.
    /// </summary>
    TutorialControllerCook tutorial;
    DrinksPrepHandler cup;
    CustomerController c1, c2;

    /// <summary>
    /// Read from the saved count, so a payout shows as soon as a customer is served.
    /// </summary>
    static int Coins { get { return PlayerPrefs.GetInt(SharedPreferences.coinsCount); } }
    /// <summary>
    /// Index i holds the counters of station i + 1: 0 main plates, 1 appetizer plates, 2 main
    /// dishes and 3 appetizer dishes, as the tests' taps and max-count prefs pair them.
    /// </summary>
    static MainGameController.ItemInfo Info(int i) { return MainGameController.mainIngredientsInfo[i]; }
    static GameObject Find(string path) { return GameObject.Find(path); }
    static PlateHandler Plate(string name) { return Find(name).GetComponent<PlateHandler>(); }
    /// <summary>
    /// A stove's cooking dish is its first child; it is gone once dragged off.
    /// </summary>
    static Transform Dish(string stove) { return Find(stove).transform.GetChild(0); }
    /// <summary>
    /// Reached through Canvas/Timers with Transform.Find, which also returns bars that are
    /// inactive, as the asserts on a hidden Green3_1 need.
    /// </summary>
    static Image Bar(string name) { return GameObject.Find("Canvas").transform.Find("Timers/" + name).GetComponent<Image>(); }

    /// <summary>
    /// Passing box: false leaves out the collider, as for the stoves, the bin and the customers;
    /// the drag tests read Movmentchecking's check flag as the pick-up lock.
    /// </summary>
    static GameObject Make(string name, Vector3 at, string tag = "Untagged", bool box = true)
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = at;
        if (box) go.AddComponent<BoxCollider>();
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Movmentchecking>();
        return go;
    }
    /// <summary>
    /// Registers a named asset with Host.Asset; copies the game makes of it carry "(Clone)", as
    /// "sm1-3(Clone)" shows for asset "3".
    /// </summary>
    static GameObject Prefab(string name, string tag, Vector3 box)
    {
        GameObject go = Host.Asset(name);
        go.tag = tag;
        go.AddComponent<BoxCollider>().size = box;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        go.AddComponent<Movmentchecking>();
        return go;
    }
    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        // Passing false keeps the child's local position at zero, so it sits exactly on its
        // parent.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>The restaurant-0 kitchen of a level: two main and one appetizer plate, two main
    /// stoves and one appetizer stove, three dressings, a drink cup, a side-order station, the
    /// bin and two customers.</summary>
    void Kitchen(int level)
    {
        // Both selections are statics the build reads, so they must be set before Host.Build.
        LevelsController.selectedLevel = level;
        MapController.selectedRestaurant = 0;
        Host.Build(() =>
        {
            new GameObject("GameData").AddComponent<GameData>();
            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0, 0, -10);
            new GameObject("GameController").AddComponent<MainGameController>();
            new GameObject("Audio").AddComponent<AudioController>();
            tutorial = new GameObject("Tutorial") { tag = "tutorialManager" }.AddComponent<TutorialControllerCook>();
            GameObject canvas = new GameObject("Canvas"), timers = Child(canvas, "Timers");
            // Six bars, a green and a red for dish "3" on stoves 1 and 2 and for dish "4" on stove
            // 1. Each has an Outline child and starts hidden.
            foreach (string bar in new[] { "3_1", "3_2", "4_1" }.SelectMany(b => new[] { "Green" + b, "Red" + b }))
            {
                GameObject g = Child(timers, bar);
                g.AddComponent<Image>();
                Child(g, "Outline");
                g.SetActive(false);
            }

            var dishBox = new Vector3(15, 50, 16); // the size that the dish's scale on the stove makes 1 unit
            // food[2] and food[3] are the main and appetizer dish assets "3" and "4"; the bun and
            // roll get no cooking parts.
            GameObject[] food = { Host.Asset("bun"), Host.Asset("roll"), Prefab("3", "ingredient-main", dishBox), Prefab("4", "ingredient-antree", dishBox) };
            foreach (GameObject d in food.Skip(2))
            {
                d.AddComponent<IngredientsCookHandler>();
                // The mover starts disabled so a cooking dish cannot be dragged; the cook tests
                // see it enabled once the dish is done.
                d.AddComponent<IngredientMover>().enabled = false;
            }
            GameObject[] plates = { Make("pm1", Pm1, "servingPlate-main"), Make("pm2", Pm2, "servingPlate-main"), Make("pa1", Pa1, "servingPlate-antree") };
            // Plates start inactive; a tap on station 1 or 2 brings one out holding its first
            // item.
            foreach (GameObject p in plates) { p.AddComponent<PlateHandler>(); p.SetActive(false); }
            GameObject[] stoves = { Make("sm1", Sm1, box: false), Make("sm2", Sm2, box: false), Make("sa1", Sa1, box: false) };
            foreach (GameObject s in stoves) s.AddComponent<CookingWareHandler_0>();
            // Station 1 serves the two main plates, 2 the appetizer plate, 3 the two main stoves
            // and 4 the appetizer stove.
            var places = new[] { plates.Take(2), plates.Skip(2), stoves.Take(2), stoves.Skip(2) };
            var at = new[] { St1, St2, St3, St4 };
            for (int i = 0; i < 4; i++)
            {
                // Every station shares the one food array; its factoryID is the item number it
                // records, such as 1 on a main plate and 3 for the dish added to it.
                var st = Make("st" + (i + 1), at[i], "ingredient").AddComponent<MainIngredientsHandler>();
                st.factoryID = i + 1;
                st.ingredientsArray = food;
                st.ingredientsPlacement = places[i].ToArray();
                st.tutorialManager = tutorial.gameObject;
            }

            GameObject[] dressings = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                dressings[i] = Prefab("dressing" + (i + 1), "Untagged", Vector3.one);
                // Dressing copies start with their mover off, like the dishes.
                dressings[i].AddComponent<DressingMover>().enabled = false;
            }
            var dr = new[] { Dr1, Dr2, Dr3 };
            for (int i = 0; i < 3; i++)
            {
                var d = Make("dr" + (i + 1), dr[i], "ingredient").AddComponent<DressingIngredientsHandler>();
                d.factoryID = i + 1;
                d.ingredientsArray = dressings;
            }

            cup = Make("cup", Cup, "drink").AddComponent<DrinksPrepHandler>();
            // Six frames, fill0 to fill5: a full drink shows fill5, and an emptied cup shows the
            // "empty" sprite.
            cup.animationSprites = Enumerable.Range(0, 6).Select(i => new Sprite { name = "fill" + i }).ToArray();
            cup.drinkTimer = Child(canvas, "DrinkTimer").AddComponent<Image>();
            cup.outline = Child(canvas, "DrinkOutline");
            cup.GetComponent<SpriteRenderer>().sprite = new Sprite { name = "empty" };
            // The cup stays disabled until the drink button starts a fill.
            cup.enabled = false;
            new GameObject("DrinkButton").AddComponent<DrinkButtons_0>().drinkPrepScript = cup;

            GameObject side = Prefab("side", "sideOrder", Vector3.one);
            side.AddComponent<SideOrderCookHandler>();
            var so = Make("so", SoSt, "sideOrderDish").AddComponent<SideOrderHandler>();
            so.gameObject.AddComponent<Animator>();
            so.sideOrderPrefab = side;
            // A single spot holds the cooked side order; SideOrderPlacementHandler reports whether
            // it is free.
            so.sideOrderPlacements = new[] { Make("spot", Spot, box: false) };
            so.sideOrderPlacements[0].AddComponent<SideOrderPlacementHandler>();
            so.TimerImage = Child(canvas, "SideTimer").AddComponent<Image>();
            so.Outline = Child(canvas, "SideOutline");

            GameObject bin = Make("bin", Bin, "trashbin", false);
            // The bin's AudioSource counts its plays, which the burn test reads after a throw.
            bin.AddComponent<TrashBinController>().deleteSfx = bin.AddComponent<AudioSource>();
            c1 = Make("c1", C1, "customer", false).AddComponent<CustomerController>();
            c2 = Make("c2", C2, "customer", false).AddComponent<CustomerController>();
        });
        // One frame starts every component, so the customers hold their first orders and the
        // tutorial its first step when Kitchen returns.
        Host.Step();
    }

    static void Tap(Vector3 at)
    {
        Host.TouchWorld(at);
        Host.Step();
        Host.Release();
        Host.Step();
    }

    /// <summary>Finger down on from, moved to to and held there a moment, lifted.</summary>
    static void Drag(Vector3 from, Vector3 to)
    {
        // The first frame picks the item up, three frames at the target let it follow and hover,
        // and two after release let the drop settle.
        Host.TouchWorld(from);
        Host.Step();
        Host.TouchWorld(to);
        Host.Step(3);
        Host.Release();
        Host.Step(2);
    }

    [Fact]
    public void MainDishCooksAndReachesTheCustomerWhoWantsIt()
    {
        Kitchen(1);
        // Level 1's first two orders, which are also the first two entries of
        // GameData.customersOrder[0].
        Assert.Equal(new[] { "1M", "1A" }, new[] { c1.order, c2.order });
        Tap(St1);
        Tap(St3);
        // pm1 is the plate station 1 brought out, holding item 1.
        PlateHandler plate = Plate("pm1");
        Assert.Equal(new[] { 1 }, plate.deliveryItemsContent);
        Transform dish = Dish("sm1");
        Assert.Equal("sm1-3(Clone)", dish.name);
        // Both counters reach their default maximum of one, so CanCreate stays false until the
        // item is used up.
        Assert.False(Info(0).CanCreate);
        Assert.False(Info(2).CanCreate);

        // Cooking takes about 7 s: the green bar is half full at 3.5 s and gone by 7.1 s, when the
        // red bar starts and the dish becomes draggable.
        Host.Seconds(3.5f);
        Assert.Equal(0.5f, Bar("Green3_1").fillAmount, 1);
        Assert.False(dish.GetComponent<IngredientMover>().enabled);
        Host.Seconds(3.6f);
        Assert.False(Bar("Green3_1").gameObject.activeSelf);
        Assert.True(Bar("Red3_1").gameObject.activeSelf);
        Assert.True(dish.GetComponent<IngredientMover>().enabled);

        Drag(dish.position, Pm1);
        Assert.True(dish == null);
        // The dish joins the plate as item 3, shown as its child "M(Clone)", and frees the
        // main-dish counter.
        Assert.Equal(new[] { 1, 3 }, plate.deliveryItemsContent);
        Assert.Equal("M(Clone)", plate.transform.GetChild(0).name);
        Assert.True(Info(2).CanCreate);
        Assert.Equal(0, Info(2).CurrentCount);
        Assert.False(Bar("Red3_1").gameObject.activeSelf);

        // C2 ordered "1A", so the plate goes back to Pm1 untouched and nothing is paid.
        Drag(Pm1, C2);
        Assert.Equal(Pm1, plate.transform.position);
        Assert.Equal(new[] { 1, 3 }, plate.deliveryItemsContent);
        Assert.Equal(0, Coins);

        Drag(Pm1, C1);
        // 16 matches 8 + 8, the prices GameData.pricePerItem lists first and third, for items 1
        // and 3.
        Assert.Equal(16, Coins);
        Assert.False(plate.gameObject.activeSelf);
        Assert.Empty(plate.deliveryItemsContent);
        Assert.True(Info(0).CanCreate);
        Assert.Equal(0, Info(0).CurrentCount);
        // The served plate is hidden and emptied, its counter freed, and c1 moves on to its next
        // order.
        Assert.Equal("1M,1D", c1.order);
        Assert.Empty(Host.Exceptions);
    }

    static readonly Vector3 Below = new Vector3(0, 0.5f, 0); // a dressing is held half a unit above the finger

    /// <summary>Taps the stations, then lets the dishes cook.</summary>
    static void Cook(params Vector3[] stations)
    {
        // 7.1 s covers the 7 s cook with a frame to spare and stays short of burning, which the
        // burn test reaches 5 s later.
        foreach (Vector3 st in stations) Tap(st);
        Host.Seconds(7.1f);
    }

    [Fact]
    public void DishesBurnAndDressedPlatesAndDishesGoToTheBin()
    {
        Kitchen(1);
        Cook(St1, St3);
        Drag(Dish("sm1").position, Pm1);
        // The first dish has left sm1, so station 3 cooks the next one there.
        Cook(St3);
        Transform dish = Dish("sm1");
        Vector3 onStove = dish.position;
        Drag(onStove, Pm1); // the plate has its main dish already
        // A refused dish stays on its stove, which stays occupied.
        Assert.Equal(onStove, dish.position);
        Assert.False(Find("sm1").GetComponent<CookingWareHandler_0>().isCookingWareEmpty);

        // 5 s after a dish is done it burns: its tint drops to 0.1 grey and the saved burnt count
        // rises to 1.
        Host.Seconds(5f);
        Assert.True(dish.GetComponent<IngredientsCookHandler>().isDishBurned);
        Assert.Equal(new Color(0.1f, 0.1f, 0.1f, 1f), dish.GetComponent<Renderer>().material.color);
        Assert.Equal(1, PlayerPrefs.GetInt(SharedPreferences.totalDishesBurnt));
        // Throwing the dish away frees the stove and its dish counter and plays the bin's sound
        // once.
        Drag(onStove, Bin);
        Assert.True(dish == null);
        Assert.True(Info(2).CanCreate);
        Assert.Equal(0, Info(2).CurrentCount);
        Assert.True(Find("sm1").GetComponent<CookingWareHandler_0>().isCookingWareEmpty);
        Assert.Equal(1, Find("bin").GetComponent<AudioSource>().playCount);

        Drag(Pm1, Bin); // only a dressed plate may be thrown away
        Assert.Equal(Pm1, Find("pm1").transform.position);
        // Dropping the finger half a unit below the plate puts the held dressing on it.
        Drag(Dr1, Pm1 - Below);
        Drag(Pm1, Bin);
        // A binned plate is destroyed rather than hidden, so Find returns null.
        Assert.Null(Find("pm1"));
        Assert.True(Info(0).CanCreate);
        Assert.Equal(0, Info(0).CurrentCount);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DressingsMakeMD1MD2MD1D2AndAD1()
    {
        // Max counts of 2 for main plates and main dishes let station 1 bring out pm1 and pm2 and
        // station 3 fill both main stoves.
        PlayerPrefs.SetInt(SharedPreferences.mainIngredientsMaxCounts[0, 0], 2);
        PlayerPrefs.SetInt(SharedPreferences.mainIngredientsMaxCounts[0, 2], 2);
        Kitchen(1);
        Cook(St1, St1, St2, St3, St3, St4);
        Drag(Dish("sm1").position, Pm1);
        Drag(Dish("sm2").position, Pm2);
        Drag(Dish("sa1").position, Pa1);

        // Dressings 1, 2 and 3 record items 5, 6 and 7, and each renames the plate's content by
        // adding D1, D2 or D3.
        Drag(Dr1, Pm1 - Below);
        Drag(Dr2, Pm2 - Below);
        Assert.Equal("MD1(Clone)", Find("pm1").transform.GetChild(0).name);
        Assert.Equal("MD2(Clone)", Find("pm2").transform.GetChild(0).name);
        Drag(Dr2, Pm1 - Below);
        Drag(Dr2, Pm1 - Below); // the plate has D2 already
        Drag(Dr3, Pa1 - Below);
        Assert.Equal("MD1D2(Clone)", Find("pm1").transform.GetChild(0).name);
        // The refused second D2 adds nothing, so pm1 ends with 1, 3, 5 and 6.
        Assert.Equal(new[] { 1, 3, 5, 6 }, Plate("pm1").deliveryItemsContent);
        Assert.Equal(new[] { 1, 3, 6 }, Plate("pm2").deliveryItemsContent);
        Assert.Equal("AD1(Clone)", Find("pa1").transform.GetChild(0).name);
        Assert.Equal(new[] { 2, 4, 7 }, Plate("pa1").deliveryItemsContent);
        // A refused dressing is not left behind on its station, and station 3 stays visible after
        // use.
        Assert.Equal(0, Find("dr2").transform.childCount);
        Assert.True(Find("dr3").GetComponent<Renderer>().enabled);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DrinkFillsIsServedAndRefillsThroughItsButton()
    {
        // Level 4's first customer orders a drink with the main dish.
        Kitchen(4);
        Assert.Equal("1M,1D", c1.order);
        DrinkButtons_0.Instance.OnDrinkButtonPressed();
        // A fill takes 5 s, so the timer is half full at 2.5 s; by 5.1 s the cup shows fill5 and
        // the timer is hidden.
        Host.Seconds(2.5f);
        Assert.Equal(0.5f, cup.drinkTimer.fillAmount, 1);
        Host.Seconds(2.6f);
        Assert.Equal("fill5", cup.GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(cup.drinkTimer.gameObject.activeSelf);

        Drag(Cup, C1);
        // A drink pays 5, and serving sends the cup back empty to its place, disabled again.
        Assert.Equal(5, Coins);
        Assert.False(cup.enabled);
        Assert.False(c1.wasDrinkOrderCorrect);
        Assert.Equal(Cup, cup.transform.position);
        Assert.Equal("empty", cup.GetComponent<SpriteRenderer>().sprite.name);

        Host.Seconds(6f); // nothing fills until the button is tapped
        Assert.Equal("empty", cup.GetComponent<SpriteRenderer>().sprite.name);
        DrinkButtons_0.Instance.OnDrinkButtonPressed();
        Host.Seconds(5.1f);
        Assert.Equal("fill5", cup.GetComponent<SpriteRenderer>().sprite.name);
        Drag(Cup, C1); // c1 has had its drink
        // The refused drink pays nothing and stays full at the cup's place.
        Assert.Equal(5, Coins);
        Assert.Equal(Cup, cup.transform.position);
        Assert.Equal("fill5", cup.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void SideOrderCooksFromLevelNineAndIsServed()
    {
        // Level 8 has no side orders, so the tap leaves the spot empty.
        Kitchen(8);
        Tap(SoSt);
        Assert.Equal(0, Find("spot").transform.childCount);

        // Host.Reset empties the engine so a second kitchen can be built in the same test.
        Host.Reset();
        Kitchen(9);
        Assert.Equal("1S,1D", c1.order);
        // The side order is placed on the spot hidden, locks its station for 8 s of cooking, then
        // shows.
        Tap(SoSt);
        Transform side = Find("spot").transform.GetChild(0);
        Assert.False(side.GetComponent<Renderer>().enabled);
        Assert.False(MainGameController.sideOrderInfo[0].CanCreate);
        Host.Seconds(8f);
        Assert.True(side.GetComponent<Renderer>().enabled);

        Drag(Spot, C1);
        // Serving pays 5, destroys the side order and frees both the spot and the station.
        Assert.Equal(5, Coins);
        Assert.True(side == null);
        Assert.True(Find("spot").GetComponent<SideOrderPlacementHandler>().isSideOrderSpotEmpty);
        Assert.True(MainGameController.sideOrderInfo[0].CanCreate);

        Tap(SoSt);
        Host.Seconds(8.1f);
        Drag(Spot, C1); // c1 has had its side order
        Assert.Equal(5, Coins);
        // After the refusal, the second side order is back on its spot.
        Assert.Equal(Spot, Find("spot").transform.GetChild(0).position);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void BasicTutorialFollowsThePlayerToItsEnd()
    {
        // Level 0 runs the basic tutorial, whose stepID follows the player: 2 after the plate, 3
        // after the dish, 7 once plated, then 8 and 10. It ends when the drink is full.
        Kitchen(0);
        Assert.True(tutorial.isTutorialActive);
        Tap(St1);
        Assert.Equal(2, tutorial.stepID);
        Cook(St3);
        Assert.Equal(3, tutorial.stepID);
        // While the tutorial runs, the cooking bar stays at 0 and the dish does not burn.
        Assert.Equal(0, Bar("Green3_1").fillAmount);
        Host.Seconds(6f); // no burning in the tutorial
        Assert.False(Dish("sm1").GetComponent<IngredientsCookHandler>().isDishBurned);
        Drag(Dish("sm1").position, Pm1);
        Assert.Equal(7, tutorial.stepID);
        Tap(St2);
        Assert.Equal(8, tutorial.stepID);
        Cook(St4);
        Drag(Dish("sa1").position, Pa1);
        Assert.Equal(10, tutorial.stepID);
        DrinkButtons_0.Instance.OnDrinkButtonPressed();
        Host.Seconds(5.1f);
        Assert.False(tutorial.isTutorialActive);
        // The tutorial's end also leaves the full cup disabled.
        Assert.False(cup.enabled);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void BasicTutorialStaysOnItsStepWhenAPlateRefusesADish()
    {
        // A second main dish is allowed so that pm1 has one to refuse.
        PlayerPrefs.SetInt(SharedPreferences.mainIngredientsMaxCounts[0, 2], 2);
        Kitchen(0);
        Cook(St1, St3, St3);
        Drag(Dish("sm1").position, Pm1);
        int step = tutorial.stepID;
        Drag(Dish("sm2").position, Pm1); // the plate has its main dish already
        // A refused drop must not advance the tutorial.
        Assert.Equal(step, tutorial.stepID);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DressingTutorialEndsWithTheSecondDressing()
    {
        // The level that unlocks dressing 1 runs the dressing tutorial: step 6 once a dish is
        // plated, 7 after the first dressing, 10 with the appetizer plated, and the end after D3
        // is added to it.
        Kitchen(GameData.unlockMainDishDressing1AtLevel);
        Assert.Equal(TutorialControllerCook.TutorialType.Tut_Dressing, tutorial.tutorialType);
        Cook(St1, St3);
        Drag(Dish("sm1").position, Pm1);
        Assert.Equal(6, tutorial.stepID);
        Drag(Dr1, Pm1 - Below);
        Assert.Equal(7, tutorial.stepID);
        Cook(St2, St4);
        Drag(Dish("sa1").position, Pa1);
        Assert.Equal(10, tutorial.stepID);
        Assert.True(tutorial.isTutorialActive);
        Drag(Dr3, Pa1 - Below);
        Assert.False(tutorial.isTutorialActive);
        Assert.Equal("AD1(Clone)", Find("pa1").transform.GetChild(0).name);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AppetizerDishIsKnownByItsNameAndGoesOnlyOnAnAppetizerPlate()
    {
        Kitchen(1);
        Tap(St1);
        Cook(St2, St4);
        Transform dish = Dish("sa1");
        // The stove's clone is named after the stove and then the asset, so "4" marks an appetizer
        // dish, whose red bar is Red4_1.
        Assert.Equal("sa1-4(Clone)", dish.name);
        Assert.True(Bar("Red4_1").gameObject.activeSelf);
        Vector3 onStove = dish.position;
        // A main plate refuses it; the appetizer plate takes it as item 4, shown as "A(Clone)".
        Drag(onStove, Pm1);
        Assert.Equal(onStove, dish.position);
        Drag(onStove, Pa1);
        Assert.Equal("A(Clone)", Find("pa1").transform.GetChild(0).name);
        Assert.Equal(new[] { 2, 4 }, Plate("pa1").deliveryItemsContent);
        Assert.Equal(0, Info(3).CurrentCount);

        Drag(Pa1, C2);
        // 12 matches 6 + 6, the second and fourth listed prices, for items 2 and 4; pm1, tapped
        // out earlier, still counts 1.
        Assert.Equal(12, Coins);
        Assert.True(Info(1).CanCreate);
        Assert.Equal(1, Info(0).CurrentCount);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void OnlyTheDraggedItemHoldsTheLock()
    {
        // While pm1 is held, every other Movmentchecking has check false, so nothing else can be
        // picked up. Release restores all of them, and a plate dropped on nothing goes back to its
        // place.
        Kitchen(1);
        Tap(St1);
        Host.TouchWorld(Pm1);
        Host.Step();
        Host.TouchWorld(P(0, 0));
        Host.Step();
        Movmentchecking[] locks = Object.FindObjectsOfType<Movmentchecking>();
        Assert.All(locks, m => Assert.Equal(m.name == "pm1", m.check));
        Host.Release();
        Host.Step();
        Assert.All(locks, m => Assert.True(m.check));
        Assert.Equal(Pm1, Find("pm1").transform.position);

        Find("st3").GetComponent<Movmentchecking>().check = false; // as another drag leaves it
        Tap(St3);
        // A station whose check is false ignores the tap, so no dish starts on sm1.
        Assert.Equal(0, Find("sm1").transform.childCount);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AStationWithNoFreePlaceCountsNothing()
    {
        // Two appetizer plates are allowed but there is only one place: the second tap creates
        // nothing and neither counts nor locks the station.
        PlayerPrefs.SetInt(SharedPreferences.mainIngredientsMaxCounts[0, 1], 2);
        Kitchen(1);
        Tap(St2);
        Tap(St2); // the only appetizer plate is taken
        Assert.Equal(1, Info(1).CurrentCount);
        Assert.True(Info(1).CanCreate);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PlateDroppedWithNoCustomerGoesHomeAndStillTakesItsDish()
    {
        Kitchen(1);
        // Both customers are hidden, so the drop finds nobody to serve.
        c1.gameObject.SetActive(false);
        c2.gameObject.SetActive(false);
        Cook(St1, St3);
        Drag(Pm1, P(0, 0)); // nobody to serve: home again, a main plate still
        Assert.Equal(Pm1, Find("pm1").transform.position);
        Drag(Dish("sm1").position, Pm1);
        Assert.Equal(new[] { 1, 3 }, Plate("pm1").deliveryItemsContent);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void FastDrinksUpgradeCutsPrepTimeTo70PercentOnEveryFill()
    {
        // With this upgrade a fill takes 70% of 5 s, which is 3.5 s: the timer still runs at 3.3 s
        // and the cup is full by 3.6 s.
        PlayerPrefs.SetInt(SharedPreferences.specialUpgrades[0, 3], 1);
        Kitchen(4);
        // Filling twice checks that the shorter time also holds on a refill.
        for (int fill = 0; fill < 2; fill++)
        {
            DrinkButtons_0.Instance.OnDrinkButtonPressed();
            Host.Seconds(3.3f);
            Assert.True(cup.drinkTimer.gameObject.activeSelf);
            Host.Seconds(0.3f);
            Assert.Equal("fill5", cup.GetComponent<SpriteRenderer>().sprite.name);
            Drag(Cup, C1);
        }
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void FastSideOrderUpgradeCutsCookingTimeTo70PercentOnEveryLevel()
    {
        for (int level = 9; level <= 10; level++)
        {
            Host.Reset(); // the next level's kitchen: prefs are set again, the game's statics stay
            // Host.Reset wipes the prefs, so the upgrade is set again for each level.
            PlayerPrefs.SetInt(SharedPreferences.specialUpgrades[0, 2], 1);
            Kitchen(level);
            Tap(SoSt);
            Renderer side = Find("spot").transform.GetChild(0).GetComponent<Renderer>();
            // 70% of 8 s is 5.6 s, so the side order is hidden at 5.4 s and shown by 5.8 s. A
            // second cut on level 10 would give 3.92 s and show it at 5.4 s, so the loop catches
            // the static time being shortened twice.
            Host.Seconds(5.4f);
            Assert.False(side.enabled);
            Host.Seconds(0.4f);
            Assert.True(side.enabled);
        }
        // cookingTime is static and survives Host.Reset, so it is put back to 8 s for the tests
        // that follow.
        SideOrderHandler.cookingTime = 8f;
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void BinGreysWhileAPlateOrDishIsHeldOverIt()
    {
        Kitchen(1);
        Cook(St1, St3);
        Make("far plate", P(-9, -4), "servingPlate", false); // listed after the held plate or dish
        Make("far station", P(-9, -4), "ingredient", false);
        // The bin turns 0.5 grey while a held plate or dish hovers over it and goes back to white
        // after release.
        Renderer bin = Find("bin").GetComponent<Renderer>();
        foreach (Vector3 item in new[] { Pm1, Dish("sm1").position })
        {
            Host.TouchWorld(item);
            Host.Step();
            Host.TouchWorld(Bin);
            Host.Step(2);
            Assert.Equal(new Color(0.5f, 0.5f, 0.5f), bin.material.color);
            Host.Release();
            Host.Step(2);
            Assert.Equal(Color.white, bin.material.color);
        }
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DishesPlatesDressingsDrinksAndSideOrdersAreDraggedWithAMouseToo()
    {
        // Each play runs in a fresh engine with only a mouse; the lines after it reuse the last
        // play's level 9 kitchen.
        PlayWithAMouse(MainDishCooksAndReachesTheCustomerWhoWantsIt, DressingsMakeMD1MD2MD1D2AndAD1,
            DrinkFillsIsServedAndRefillsThroughItsButton, SideOrderCooksFromLevelNineAndIsServed);
        Host.TouchWorld(Dr1);
        Host.Step();
        Host.TouchWorld((Dr1 + Pm1) / 2);
        Host.Step(2);
        Assert.Equal(1, Find("dr1").transform.childCount); // the dressing is still held on its way
    }
}
