/*
 * Builds a kitchen scene for restaurant 2 or 4 in the test host and plays it with simulated
 * touches: tapping stations places bases and starts dishes cooking, and dragging moves dishes to
 * plates, dressings onto plates, and plates or the cup to the customer or the bin. The
 * restaurant-specific scripts are resolved by name through T and driven through dynamic, so each
 * theory runs unchanged for both restaurants. Timed steps rely on dishes being cooked after a
 * little over seven seconds and burnt by twelve, and on drinks filling in about five.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Restaurants 2 and 4: stoves, plates, dressings, drinks and their tutorials.</summary>
public class StoveKitchenTests : GameTest
{
    /// <summary>
    /// Restaurant number of the current scene, read by T on every lookup, so it must be set before
    /// any restaurant type is resolved.
    /// </summary>
    int r;
    TutorialControllerCook tutorial;
    DishCounter counter;
    GameObject customer, cup, bin;
    Transform timers;
    /// <summary>
    /// Indexed by station number rather than from zero: sources 1 to 4, plates 1 (main) and 2
    /// (appetizer), stoves 3 and 4, dressings 1 to 3; the other slots stay null.
    /// </summary>
    readonly GameObject[] src = new GameObject[5], plate = new GameObject[3], stove = new GameObject[5], dress = new GameObject[4];
    /// <summary>
    /// Frames 0 to 6 are the drink's fill animation and frame 7 is the empty cup.
    /// </summary>
    readonly Sprite[] sprites = Enumerable.Range(0, 8).Select(i => new Sprite()).ToArray();

    /// <summary>
    /// Forms an assembly-qualified name such as "PlateHandler_2, Assembly-CSharp"; Type.GetType
    /// returns null when no such type exists.
    /// </summary>
    Type T(string name) { return Type.GetType(name + "_" + r + ", Assembly-CSharp"); }

    static GameObject Obj(string name, float x, float y, string tag, params Type[] types)
    {
        var go = new GameObject(name, types) { tag = tag };
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// The last script, the mover, is disabled, so copies of this prefab start with their mover
    /// off, as the main-dish test confirms while the dish is cooking.
    /// </summary>
    GameObject Prefab(string name, string tag, params string[] scripts)
    {
        GameObject p = Host.Asset(name);
        p.tag = tag;
        p.AddComponent<SpriteRenderer>(); p.AddComponent<Animator>(); p.AddComponent<BoxCollider>(); p.AddComponent<Movmentchecking>();
        foreach (string s in scripts) p.AddComponent(T(s));
        ((Behaviour)p.GetComponent(T(scripts.Last()))).enabled = false;
        return p;
    }

    /// <summary>The kitchen of restaurant 2 or 4 as its scene holds it: two stations for bases, two for
    /// dishes, a main and an appetizer plate, a stove for each dish, three dressing dispensers, a
    /// customer, a trash bin, a cup with its drink button and the tutorial manager.</summary>
    void Scene(int restaurant, int level, int stock = 9)
    {
        // The static selections are set before the build so the scene's scripts see this
        // restaurant and level when they start.
        r = restaurant;
        MapController.selectedRestaurant = r;
        LevelsController.selectedLevel = level;
        new GameObject().AddComponent<GameData>();
        Host.Build(() =>
        {
            new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0, 0, -10);
            new GameObject("GameController", typeof(MainGameController));
            new GameObject("Audio", typeof(AudioController));
            counter = new GameObject("DishCounter").AddComponent<DishCounter>();
            counter.mainDishPart01 = counter.mainDishPart02 = counter.appetizerPart01 = counter.appetizerPart02 = stock;
            tutorial = Obj("Tutorial", 0, -9, "tutorialManager", typeof(TutorialControllerCook)).GetComponent<TutorialControllerCook>();
            tutorial.tutorialType = r == 2 ? TutorialControllerCook.TutorialType.Tut_Dialog : TutorialControllerCook.TutorialType.TRADITIONAL;
            bin = Obj("Bin", 6, -3, "trashbin", typeof(TrashBinController), typeof(SpriteRenderer));
            var canvas = new GameObject("Canvas");
            timers = new GameObject("Timers").transform;
            timers.SetParent(canvas.transform);
            // Each bar gets an Outline child and starts hidden; the Green and Red bars are looked
            // up by name for the stoves, Drink for the cup's fill.
            foreach (string bar in new[] { "Green3_1", "Red3_1", "Green4_1", "Red4_1", "Drink" })
            {
                var b = new GameObject(bar, typeof(Image));
                b.transform.SetParent(timers);
                new GameObject("Outline").transform.SetParent(b.transform);
                b.SetActive(false);
            }
            plate[1] = Obj("plate1", -5, 0, "servingPlate-main", T("PlateHandler"), typeof(Movmentchecking), typeof(BoxCollider));
            plate[2] = Obj("plate2", -3, 0, "servingPlate-antree", T("PlateHandler"), typeof(Movmentchecking), typeof(BoxCollider));
            plate[1].SetActive(false);
            plate[2].SetActive(false);
            stove[3] = Obj("St3", 0, 0, "Untagged", T("CookingWareHandler"));
            stove[4] = Obj("St4", 2, 0, "Untagged", T("CookingWareHandler"));
            new GameObject("Oil").transform.SetParent(stove[4].transform, false);
            stove[4].transform.GetChild(0).gameObject.SetActive(false);
            // Entries 0 and 1 are the two bases, 2 and 3 the dishes for stoves 3 and 4; every
            // source receives the whole array.
            var items = new[] { Host.Asset("b1"), Host.Asset("b2"),
                Prefab("3", "ingredient-main", "IngredientsCookHandler", "IngredientMover"),
                Prefab("4", "ingredient-antree", "IngredientsCookHandler", "IngredientMover") };
            GameObject dressing = Prefab("dressing", "Untagged", "DressingMover");
            for (int i = 1; i <= 4; i++)
            {
                src[i] = Obj("src" + i, 2 * i - 8, 3, "ingredient", T("MainIngredientsHandler"), typeof(Movmentchecking), typeof(BoxCollider));
                dynamic h = src[i].GetComponent(T("MainIngredientsHandler"));
                h.factoryID = i;
                h.ingredientsArray = items;
                // Sources 1 and 2 place their base on plate 1 or 2, sources 3 and 4 their dish on
                // stove 3 or 4.
                h.ingredientsPlacement = new[] { i < 3 ? plate[i] : stove[i] };
                h.tutorialManager = tutorial.gameObject;
            }
            for (int i = 1; i <= 3; i++)
            {
                dress[i] = Obj("dress" + i, 2 * i, 3, "ingredient", T("DressingIngredientsHandler"), typeof(Movmentchecking), typeof(BoxCollider), typeof(SpriteRenderer));
                dynamic d = dress[i].GetComponent(T("DressingIngredientsHandler"));
                d.factoryID = i;
                d.ingredientsArray = new[] { dressing, dressing, dressing };
            }
            customer = Obj("Customer", -2, -3, "customer", typeof(CustomerController));
            cup = Obj("Cup", 4, -2, "drink", typeof(SpriteRenderer), typeof(BoxCollider), typeof(Movmentchecking), T("DrinksPrepHandler"));
            cup.GetComponent<SpriteRenderer>().sprite = sprites[7];
            dynamic prep = cup.GetComponent(T("DrinksPrepHandler"));
            prep.animationSprites = sprites.Take(7).ToArray();
            prep.drinkTimer = timers.Find("Drink").GetComponent<Image>();
            prep.outline = timers.Find("Drink/Outline").gameObject;
            // The drink script starts disabled; the drink button's OnDrinkButtonPressed is what
            // begins a fill.
            prep.enabled = false;
            new GameObject("DrinkButton").AddComponent<DrinkButtons_0>().drinkPrepScript = prep;
        });
    }

    static void Touch(Vector3 at) { Host.TouchWorld(at); Host.Step(); }
    static void Tap(GameObject go) { Touch(go.transform.position); Host.Release(); Host.Step(); }
    /// <summary>
    /// Two frames at the target let the dragged object follow before release, and the final step
    /// lets the drop be handled.
    /// </summary>
    static void Drag(GameObject go, Vector3 to)
    {
        Touch(go.transform.position);
        Host.TouchWorld(to);
        Host.Step(2);
        Host.Release();
        Host.Step();
    }
    void Dress(int d, int p) { Drag(dress[d], plate[p].transform.position); }
    void Serve(int p) { Drag(plate[p], customer.transform.position); }
    void Press() { DrinkButtons_0.Instance.OnDrinkButtonPressed(); Host.Step(); }
    /// <summary>Base on the plate, the dish cooked on its stove and dragged onto the plate.</summary>
    void Plate(int f)
    {
        // For f = 3 this taps source 1 for plate 1's base and source 3 for the stove, waits 7.1 s
        // for the dish and drags it to plate 1; f = 4 does the same with source 2 and plate 2.
        Tap(src[f - 2]);
        Tap(src[f]);
        Host.Seconds(7.1f);
        Drag(Dish(f), plate[f - 2].transform.position);
    }

    /// <summary>
    /// Finds the cooked dish by name among the stove's children, which skips stove 4's Oil child,
    /// and returns null when none is there.
    /// </summary>
    GameObject Dish(int f) { return stove[f].transform.Cast<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name.StartsWith("St")); }
    bool Burnt(GameObject dish) { return ((dynamic)dish.GetComponent(T("IngredientsCookHandler"))).isDishBurned; }
    string Top(int p) { return plate[p].transform.GetChild(0).name; }
    /// <summary>
    /// Item ids in arrival order: bases 1 and 2, dishes 3 and 4, and 4 + d for dressing dispenser
    /// d.
    /// </summary>
    List<int> Items(int p) { return ((dynamic)plate[p].GetComponent(T("PlateHandler"))).deliveryItemsContent; }
    Image Bar(string name) { return timers.Find(name).GetComponent<Image>(); }
    static int Coins { get { return PlayerPrefs.GetInt(SharedPreferences.coinsCount); } }
    static MainGameController.ItemInfo Info(int factory) { return MainGameController.mainIngredientsInfo[factory - 1]; }
    Sprite CupSprite { get { return cup.GetComponent<SpriteRenderer>().sprite; } }

    [Theory, InlineData(2), InlineData(4)]
    public void MainDishIsCookedPlatedAndServed(int restaurant)
    {
        Scene(restaurant, 1);
        Tap(src[1]);
        Assert.True(plate[1].activeSelf);
        Assert.Equal(new[] { 1 }, Items(1));
        Tap(src[3]);
        GameObject dish = Dish(3);
        // Halfway through the seven-second cook the green bar is near 0.5 and the dish cannot be
        // moved yet.
        Host.Seconds(3.5f);
        Assert.InRange(Bar("Green3_1").fillAmount, 0.4f, 0.6f);
        Assert.False(((Behaviour)dish.GetComponent(T("IngredientMover"))).enabled);
        // At 7.1 s the dish is done: the green bar is gone and the red burn countdown has just
        // begun.
        Host.Seconds(3.6f);
        Assert.False(Bar("Green3_1").gameObject.activeSelf);
        Assert.InRange(Bar("Red3_1").fillAmount, 0.01f, 0.1f);
        Drag(dish, plate[1].transform.position);
        Assert.True(dish == null);
        Assert.Equal("M(Clone)", Top(1));
        Assert.Equal(new[] { 1, 3 }, Items(1));
        Assert.Equal(0, Info(3).CurrentCount);
        Assert.False(Bar("Red3_1").gameObject.activeSelf);

        Plate(4);
        Assert.Equal("A(Clone)", Top(2));
        Assert.False(r == 2 && stove[4].transform.GetChild(0).gameObject.activeSelf);
        // Serving the appetizer first is refused: the plate returns to its start and earns
        // nothing; afterwards the main dish pays 16 and the appetizer 12, for 28 in all.
        Serve(2);
        Assert.Equal(new Vector3(-3, 0, 0), plate[2].transform.position);
        Assert.True(plate[2].activeSelf);
        Assert.Equal(0, Coins);

        Serve(1);
        Assert.Equal(16, Coins);
        Assert.False(plate[1].activeSelf);
        Assert.Empty(Items(1));
        Assert.Equal(0, plate[1].transform.childCount);
        Assert.True(Info(1).CanCreate);
        Assert.Equal(0, Info(1).CurrentCount);
        Serve(2);
        Assert.Equal(28, Coins);
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(2), InlineData(4)]
    public void DishesBurnAndDishesAndDressedPlatesAreBinned(int restaurant)
    {
        PlayerPrefs.SetInt(SharedPreferences.coinsCount, 50);
        Scene(restaurant, 1);
        Tap(src[3]);
        GameObject dish = Dish(3);
        // 12.1 s is past both cooking and the burn countdown; restaurant 2 then charges 10 of the
        // 50 coins and counts the burnt dish, restaurant 4 does neither.
        Host.Seconds(12.1f);
        Assert.True(Burnt(dish));
        Assert.Equal(new Color(0.1f, 0.1f, 0.1f, 1f), dish.GetComponent<Renderer>().material.color);
        Assert.Equal(r == 2 ? 40 : 50, Coins);
        Assert.Equal(r == 2 ? 1 : 0, PlayerPrefs.GetInt(SharedPreferences.totalDishesBurnt));
        Assert.False(Bar("Red3_1").gameObject.activeSelf);

        Tap(src[1]);
        // A burnt dish is refused by the plate and returns to its stove; only the bin takes it,
        // which frees factory 3.
        Drag(dish, plate[1].transform.position);
        Assert.Same(stove[3].transform, dish.transform.parent);
        Assert.Equal(new[] { 1 }, Items(1));
        Drag(dish, bin.transform.position);
        Assert.True(dish == null);
        Assert.Equal(0, Info(3).CurrentCount);
        Assert.True(Info(3).CanCreate);

        Plate(3);
        // The bin refuses a plate holding only its dish but takes it once dressed, emptying and
        // hiding it and freeing factory 1.
        Drag(plate[1], bin.transform.position);
        Assert.True(plate[1].activeSelf);
        Assert.Equal("M(Clone)", Top(1));
        Dress(1, 1);
        Drag(plate[1], bin.transform.position);
        Assert.False(plate[1].activeSelf);
        Assert.Equal(0, plate[1].transform.childCount);
        Assert.Equal(0, Info(1).CurrentCount);
        Assert.True(Info(1).CanCreate);
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(2), InlineData(4)]
    public void DressingsChangeTheDishOnThePlate(int restaurant)
    {
        Scene(restaurant, 8);
        Plate(3);
        Dress(1, 1);
        // Each dressing swaps the plated dish for a combined one named after the dressings added
        // so far and appends its id: dispensers 1 and 2 add 5 and 6.
        Assert.Equal("MD1(Clone)", Top(1));
        Dress(2, 1);
        Assert.Equal("MD1D2(Clone)", Top(1));
        Assert.Equal(new[] { 1, 3, 5, 6 }, Items(1));
        Plate(4);
        Dress(3, 2);
        // The appetizer's first dressing is named D1 although it comes from dispenser 3, whose id
        // 7 is appended.
        Assert.Equal("AD1(Clone)", Top(2));
        Assert.Equal(new[] { 2, 4, 7 }, Items(2));
        Assert.True(dress[3].GetComponent<Renderer>().enabled);
        Serve(1);
        Serve(2);
        Assert.Equal(28, Coins);

        Plate(3);
        Dress(2, 1);
        Assert.Equal("MD2(Clone)", Top(1));
        Assert.Equal(new[] { 1, 3, 6 }, Items(1));
        Assert.Equal(0, dress[2].transform.childCount);
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(2, 4), InlineData(4, 6)]
    public void DrinkFillsIsServedAndRefills(int restaurant, int full)
    {
        Scene(restaurant, 4);
        Press();
        // 2.5 s is half of the fill; by 5.1 s the cup shows its full frame, 4 on restaurant 2 and
        // 6 on restaurant 4.
        Host.Seconds(2.5f);
        Assert.InRange(Bar("Drink").fillAmount, 0.4f, 0.6f);
        Host.Seconds(2.6f);
        Assert.Same(sprites[full], CupSprite);
        Assert.False(Bar("Drink").gameObject.activeSelf);

        Drag(cup, customer.transform.position);
        Assert.Equal(5, Coins);
        Assert.False(DrinkButtons_0.Instance.drinkPrepScript.enabled);
        Assert.Equal(new Vector3(4, -2, 0), cup.transform.position);
        Assert.Same(sprites[7], CupSprite);
        Press();
        Host.Seconds(5.1f);
        Assert.Same(sprites[full], CupSprite);

        // The customer takes no second drink: coins stay at 5, the full cup returns to its spot
        // and pressing again does not empty it.
        Drag(cup, customer.transform.position);
        Press();
        Assert.Equal(5, Coins);
        Assert.Equal(new Vector3(4, -2, 0), cup.transform.position);
        Assert.Same(sprites[full], CupSprite);
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(2, 4), InlineData(4, 6)]
    public void DishesPlatesDressingsAndDrinksAreDraggedWithAMouseToo(int restaurant, int full)
    {
        // Passes the three tests to PlayWithAMouse, then stops a dressing drag halfway between its
        // dispenser and plate 1.
        PlayWithAMouse(() => MainDishIsCookedPlatedAndServed(restaurant),
            () => DressingsChangeTheDishOnThePlate(restaurant), () => DrinkFillsIsServedAndRefills(restaurant, full));
        Touch(dress[1].transform.position);
        Host.TouchWorld((dress[1].transform.position + plate[1].transform.position) / 2);
        Host.Step(2);
        Assert.Equal(1, dress[1].transform.childCount); // the dressing is still held on its way
    }

    [Theory, InlineData(2), InlineData(4)]
    public void FastDrinksUpgradeCutsPrepTimeTo70PercentOnEveryFill(int restaurant)
    {
        // Setting specialUpgrades[restaurant, 3] before the scene loads turns the upgrade on; 70%
        // of the five-second fill is 3.5 s, so the bar is still up at 3.3 s and gone by 3.6 s, on
        // both fills.
        PlayerPrefs.SetInt(SharedPreferences.specialUpgrades[restaurant, 3], 1);
        Scene(restaurant, 4);
        for (int fill = 0; fill < 2; fill++)
        {
            Press();
            Host.Seconds(3.3f);
            Assert.True(Bar("Drink").gameObject.activeSelf);
            Host.Seconds(0.3f);
            Assert.False(Bar("Drink").gameObject.activeSelf);
            Assert.Same(sprites[r == 2 ? 4 : 6], CupSprite);
            Drag(cup, customer.transform.position);
        }
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(2, false), InlineData(4, true)]
    public void Restaurant2PlacesOnlyWhatTheDishCounterHolds(int restaurant, bool placed)
    {
        // Stock 0 empties the dish counter: restaurant 2 then places neither base nor dish and
        // counts nothing, while restaurant 4 places both; with one appetizer part available both
        // place plate 2.
        Scene(restaurant, 1, 0);
        Tap(src[1]);
        Tap(src[3]);
        Assert.Equal(placed, plate[1].activeSelf);
        Assert.Equal(placed, Dish(3) != null);
        Assert.Equal(placed ? 1 : 0, Info(1).CurrentCount);
        counter.appetizerPart01 = 1;
        Tap(src[2]);
        Assert.True(plate[2].activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(2), InlineData(4)]
    public void AStationWithNoFreePlaceCountsNothing(int restaurant)
    {
        // mainIngredientsMaxCounts[restaurant, 1] holds factory 2's limit; raising it to 2 means
        // the second tap is blocked only by the occupied plate, and that refusal must not count.
        PlayerPrefs.SetInt(SharedPreferences.mainIngredientsMaxCounts[restaurant, 1], 2);
        Scene(restaurant, 1);
        Tap(src[2]);
        Tap(src[2]); // the only appetizer plate is taken
        Assert.Equal(1, Info(2).CurrentCount);
        Assert.True(Info(2).CanCreate);
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(2), InlineData(4)]
    public void EachPlateTakesOneDishOfItsKind(int restaurant)
    {
        Scene(restaurant, 1);
        customer.SetActive(false);
        Tap(src[1]);
        Drag(plate[1], new Vector3(-1, -1, 0));
        Assert.Equal(new Vector3(-5, 0, 0), plate[1].transform.position);
        Tap(src[2]);
        Tap(src[4]);
        Host.Seconds(7.1f);
        GameObject dish = Dish(4);
        // The appetizer dish is refused by the main plate and stays on stove 4, then plate 2
        // accepts it.
        Drag(dish, plate[1].transform.position);
        Assert.Same(stove[4].transform, dish.transform.parent);
        Assert.Equal(new[] { 1 }, Items(1));
        Drag(dish, plate[2].transform.position);
        Assert.Equal("A(Clone)", Top(2));
        Dress(1, 2);
        // At level 1 dressing 1 adds nothing to the appetizer plate's items.
        Assert.Equal(new[] { 2, 4 }, Items(2));

        Plate(3);
        Assert.Equal("M(Clone)", Top(1));
        Tap(src[3]);
        Host.Seconds(7.1f);
        dish = Dish(3);
        // A second main dish is refused by the full plate; left on the stove it burns 5 s later,
        // 12.1 s after it started.
        Drag(dish, plate[1].transform.position);
        Assert.Same(stove[3].transform, dish.transform.parent);
        Assert.Equal(new[] { 1, 3 }, Items(1));
        Host.Seconds(5f);
        Assert.True(Burnt(dish));
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(2), InlineData(4)]
    public void TutorialStaysOnItsStepWhenAPlateRefusesADish(int restaurant)
    {
        Scene(restaurant, 0);
        Plate(3);
        Tap(src[3]);
        Host.Seconds(7.1f);
        int step = tutorial.stepID;
        Drag(Dish(3), plate[1].transform.position); // the plate has its main dish already
        Assert.Equal(step, tutorial.stepID);
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(2, 0, "2,3,7,8,9,10"), InlineData(4, 0, "2,3,7,8,9,10"),
     InlineData(2, 2, "2,3,3,7,8,9,9"), InlineData(4, 2, "2,3,3,7,8,9,9")]
    public void TutorialFollowsThePlayerToItsEnd(int restaurant, int level, string expected)
    {
        Scene(restaurant, level);
        Assert.True(tutorial.isTutorialActive);
        var steps = new List<int>();
        Action step = () => steps.Add(tutorial.stepID);
        // Level 0 records 2, 3, 7, 8, 9, 10, plating the first dish moving from 3 to 7; level 2
        // adds a dressing step, so that dish leaves it at 3, the dressing gives 7, and plating the
        // appetizer leaves 9 until its dressing.
        Tap(src[1]); step();
        Tap(src[3]); step();
        Host.Seconds(7.1f);
        Drag(Dish(3), plate[1].transform.position); step();
        if (level > 0) { Dress(1, 1); step(); }
        Tap(src[2]); step();
        Tap(src[4]); step();
        Host.Seconds(7.1f);
        Drag(Dish(4), plate[2].transform.position); step();
        Assert.Equal(expected, string.Join(",", steps));
        Assert.True(tutorial.isTutorialActive);
        // The tutorial ends with a full drink at level 0 and with dressing the appetizer at level
        // 2.
        if (level == 0) { Press(); Host.Seconds(5.1f); }
        else Dress(3, 2);
        Assert.False(tutorial.isTutorialActive);
        Assert.Empty(Host.Exceptions);
    }
}
