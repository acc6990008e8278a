/*
 * Plays the oven kitchens of restaurants 1 and 3 with simulated touches, and checks plates, ovens,
 * timer bars, dressings, drinks, side orders, tutorials and the upgrades that cut cooking time.
 * Kitchen sets r, registers the product prefabs as resources, and builds the scene inside
 * Host.Build. It wires each restaurant's classes, found by name plus "_" and r through Type and
 * reached as dynamic through Part. Tap, Press, Drop and Drag turn world points into touches and
 * step frames, so a gesture's effects are visible when it returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Restaurants 1 and 3 bake their plates in ovens.</summary>
public class OvenKitchenTests : GameTest
{
    /// <summary>
    /// Fixed world points used both to place objects and as touch targets. Base stations sit at y
    /// -4 and plate homes at y -1.5.
    /// </summary>
    static readonly Vector3 MBase = new Vector3(-7, -4), MTop = new Vector3(-5.5f, -4), ABase = new Vector3(-4, -4),
        ATop = new Vector3(-2.5f, -4), MHome = new Vector3(-6, -1.5f), AHome = new Vector3(-3, -1.5f),
        CustomerAt = new Vector3(6, 3.5f), BinAt = new Vector3(6, -3), Away = new Vector3(0, -1),
        CupAt = new Vector3(1, -4), SideAt = new Vector3(3, -4), SpotAt = new Vector3(4.5f, -4);
    /// <summary>
    /// OvenAt[i] is the position of ovens[i], which are 3_1, 3_2 and 4_1 in that order.
    /// DressingAt[f - 1] is the position of dispenser f.
    /// </summary>
    static readonly Vector3[] OvenAt = { new Vector3(-1, 2), new Vector3(0.6f, 2), new Vector3(3, 2) },
        DressingAt = { new Vector3(-7, 4), new Vector3(-5.5f, 4), new Vector3(-4, 4) };

    /// <summary>
    /// The restaurant number. Kitchen sets it before anything calls Type, because every class
    /// lookup uses it as a suffix.
    /// </summary>
    int r;
    GameObject plateM, plateA, customer, canvas, cup, spot;
    GameObject[] ovens;
    TutorialControllerBake tutorial;

    /// <summary>The kitchen of restaurant 1 or 3 on a level: stations, two plates (M and A), ovens
    /// 3_1, 3_2 and 4_1, timer bars, dressings, a cup, a side-order station, bin and customer.</summary>
    void Kitchen(int restaurant, int level)
    {
        r = restaurant;
        MapController.selectedRestaurant = r;
        LevelsController.selectedLevel = level;
        new GameObject("GameData").AddComponent<GameData>();
        // Each product is tagged with its own name, so Food(plate).tag shows which product a plate
        // holds after cooking or dressing.
        foreach (string p in new[] { "3_C", "4_C", "MD1", "MD2", "MD1D2", "AD1" })
        {
            GameObject product = Asset(p, typeof(MeshRenderer));
            product.tag = p;
            Host.RegisterResource("Prefabs/Restaurant-" + r + "/Ingredients/" + p, product);
        }
        // The same four food assets serve as every station's ingredientsArray.
        GameObject[] food = { Asset("1"), Asset("2"), Asset("3"), Asset("4") };
        // These Type calls already use the r set above; built any earlier, they would look up the
        // wrong restaurant's classes.
        GameObject dressing = Asset("Dressing", typeof(BoxCollider), typeof(Movmentchecking), Type("DressingMover"));
        GameObject side = Asset("Side", typeof(MeshRenderer), typeof(BoxCollider), typeof(Movmentchecking), Type("SideOrderCookHandler"));
        Host.Build(() =>
        {
            Make("Main Camera", new Vector3(0, 0, -10), "MainCamera", typeof(Camera));
            Make("GameController", Vector3.zero, "Untagged", typeof(MainGameController));
            Make("Audio", Vector3.zero, "Untagged", typeof(AudioController));
            tutorial = Make("Tutorial", Vector3.zero, "tutorialManager", typeof(TutorialControllerBake)).GetComponent<TutorialControllerBake>();
            tutorial.stoveHighlights = new[] { new GameObject("Stove1"), new GameObject("Stove2") };
            GameObject bin = Make("Bin", BinAt, "trashbin", typeof(MeshRenderer), typeof(AudioSource), typeof(TrashBinController));
            bin.GetComponent<TrashBinController>().deleteSfx = bin.GetComponent<AudioSource>();
            customer = Make("Customer", CustomerAt, "customer", typeof(CustomerController));
            canvas = new GameObject("Canvas");
            GameObject timers = Child(canvas, "Timers");
            foreach (string bar in new[] { "Green3_", "Red3_", "Green4_", "Red4_" })
                for (int s = 1; s <= 3; s++) Child(Child(timers, bar + s, typeof(Image)), "Outline");
            ovens = new GameObject[3];
            string[] ovenNames = { "3_1", "3_2", "4_1" };
            for (int i = 0; i < 3; i++)
            {
                ovens[i] = Make(ovenNames[i], OvenAt[i], "Untagged", typeof(MeshRenderer), typeof(AudioSource),
                    Type("CookingWareHandler"), Type("CookingWareImageHandler"));
                // Light is the oven's first child. The oven-light test reads it with GetChild(0)
                // and treats its starting sprite as "off".
                Child(ovens[i], "Light", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = new Sprite();
                dynamic oven = Part(ovens[i], "CookingWareHandler"), door = Part(ovens[i], "CookingWareImageHandler");
                // Four light frames at 4 frames per second.
                oven.lightAnimSprites = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
                oven.framesPerSecond = 4f;
                oven.cookingSfx = ovens[i].GetComponent<AudioSource>();
                door.openOven = new Material();
                door.lockedOven = Child(ovens[i], "Lock");
                door.lockedOven.SetActive(false);
            }
            // Plates are made after the oven loop, so each PlateHandler's dishOvens gets the
            // filled array.
            plateM = Plate("1_1", MHome, "servingPlate-main");
            plateA = Plate("2_1", AHome, "servingPlate-antree");
            // Station f sits at stations[f - 1]: 1 at MBase, 2 at ABase, 3 at MTop and 4 at ATop.
            // Odd factories place on plate M and even ones on plate A, which is why tapping MBase
            // and MTop gives M the items {1, 3}.
            Vector3[] stations = { MBase, ABase, MTop, ATop };
            for (int f = 1; f <= 4; f++)
            {
                dynamic station = Part(Make("Station" + f, stations[f - 1], "ingredient", typeof(BoxCollider),
                    typeof(Movmentchecking), Type("MainIngredientsHandler")), "MainIngredientsHandler");
                station.factoryID = f;
                station.ingredientsArray = food;
                station.ingredientsPlacement = new[] { f % 2 == 1 ? plateM : plateA };
            }
            for (int f = 1; f <= 3; f++)
            {
                dynamic dispenser = Part(Make("Dressing" + f, DressingAt[f - 1], "ingredient", typeof(MeshRenderer),
                    typeof(BoxCollider), typeof(Movmentchecking), Type("DressingIngredientsHandler")), "DressingIngredientsHandler");
                dispenser.factoryID = f;
                dispenser.ingredientsArray = new[] { dressing, dressing, dressing };
            }
            cup = Make("Cup0", CupAt, "drink", typeof(SpriteRenderer), typeof(BoxCollider), typeof(Movmentchecking), Type("DrinksPrepHandler"));
            dynamic drink = Part(cup, "DrinksPrepHandler");
            // The drink handler starts disabled. The drink tests show that serving disables it
            // again until the button is pressed.
            drink.enabled = false;
            // Nine frames. The tests treat index 8 as the full glass for restaurant 1 and index 5
            // for restaurant 3.
            drink.animationSprites = new Sprite[9];
            for (int i = 0; i < 9; i++) drink.animationSprites[i] = new Sprite();
            drink.drinkTimer = Child(canvas, "DrinkTimer", typeof(Image)).GetComponent<Image>();
            drink.outline = Child(canvas, "DrinkOutline");
            Make("DrinkButton0", Vector3.zero, "Untagged", typeof(DrinkButtons_0)).GetComponent<DrinkButtons_0>().drinkPrepScript = drink;
            spot = Make("Spot", SpotAt, "Untagged", Type("SideOrderPlacementHandler"));
            dynamic sideStation = Part(Make("SideStation", SideAt, "sideOrderDish", typeof(SpriteRenderer), typeof(Animator),
                typeof(BoxCollider), typeof(Movmentchecking), Type("SideOrderHandler")), "SideOrderHandler");
            sideStation.sideOrderPrefab = side;
            // A single placement spot, so the tests expect at most one side order on it.
            sideStation.sideOrderPlacements = new[] { spot };
            sideStation.TimerImage = Child(canvas, "SideTimer", typeof(Image)).GetComponent<Image>();
            sideStation.Outline = Child(canvas, "SideOutline");
        });
        Host.Step();
    }

    /// <summary>
    /// A plate starts inactive at its home with its PlateHandler and IngredientsCookHandler
    /// disabled. Tapping a base station brings it into play.
    /// </summary>
    GameObject Plate(string name, Vector3 home, string tag)
    {
        GameObject plate = Make(name, home, tag, typeof(MeshRenderer), typeof(BoxCollider), typeof(Movmentchecking),
            Type("CookingWareHandler"), Type("PlateHandler"), Type("IngredientsCookHandler"));
        Part(plate, "PlateHandler").dishOvens = ovens;
        Part(plate, "PlateHandler").enabled = false;
        Part(plate, "IngredientsCookHandler").enabled = false;
        plate.SetActive(false);
        return plate;
    }

    /// <summary>
    /// Looks up a class in the game's assembly by name, "_" and r; for example, PlateHandler with r
    /// = 3 becomes PlateHandler_3. Assembly.GetType returns null for a name it cannot find.
    /// </summary>
    Type Type(string name) { return typeof(MainGameController).Assembly.GetType(name + "_" + r); }
    /// <summary>
    /// Returns the component as dynamic, so tests can read and write each restaurant's fields
    /// without a shared static type.
    /// </summary>
    dynamic Part(GameObject go, string name) { return go.GetComponent(Type(name)); }
    static GameObject Asset(string name, params Type[] parts)
    {
        GameObject asset = Host.Asset(name);
        foreach (Type part in parts) asset.AddComponent(part);
        return asset;
    }
    static GameObject Make(string name, Vector3 at, string tag, params Type[] parts)
    {
        // The component types are added when the object is created, and then the tag and position
        // are set.
        var go = new GameObject(name, parts) { tag = tag };
        go.transform.position = at;
        return go;
    }
    static GameObject Child(GameObject parent, string name, params Type[] parts)
    {
        var go = new GameObject(name, parts);
        // With worldPositionStays set to false, the child keeps its local position under the
        // parent.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// One frame pressed and one frame released, so the tap is complete when this returns.
    /// </summary>
    static void Tap(Vector3 at)
    {
        Host.TouchWorld(at);
        Host.Step();
        Host.Release();
        Host.Step();
    }
    /// <summary>A finger pressed and moved in small steps, so the dragged item stays under it.</summary>
    static void Press(Vector3 from, Vector3 to)
    {
        Host.TouchWorld(from);
        Host.Step();
        // Steps are at most 0.3 units long. Worked example: MHome (-6, -1.5) to OvenAt[0] (-1, 2)
        // is about 6.10 units, and 6.10 / 0.3 rounds up to 21 steps.
        int steps = Mathf.CeilToInt(Vector3.Distance(from, to) / 0.3f);
        for (int i = 1; i <= steps; i++)
        {
            Host.TouchWorld(Vector3.Lerp(from, to, (float)i / steps));
            Host.Step();
        }
        // The finger stays down after this, so a test can check state mid-drag before calling
        // Drop.
        Host.Step();
    }
    static void Drop()
    {
        Host.Release();
        Host.Step();
    }
    static void Drag(Vector3 from, Vector3 to)
    {
        Press(from, to);
        Drop();
    }
    static Vector3 At(GameObject go) { return go.transform.position; }
    static void Serve(GameObject go) { Drag(At(go), CustomerAt); }

    /// <summary>Both dishes made, M baked in oven 3_1 and A in oven 4_1.</summary>
    void BakeBoth(float seconds)
    {
        // M goes into oven 3_1 and A into oven 4_1, leaving 3_2 free.
        Tap(MBase);
        Tap(MTop);
        Drag(MHome, OvenAt[0]);
        Tap(ABase);
        Tap(ATop);
        Drag(AHome, OvenAt[2]);
        Host.Seconds(seconds);
    }

    List<int> Items(GameObject plate) { return Part(plate, "PlateHandler").deliveryItemsContent; }
    bool Cooked(GameObject plate) { return Part(plate, "PlateHandler").isMealCooked; }
    bool OvenEmpty(int i) { return Part(ovens[i], "CookingWareHandler").isCookingWareEmpty; }
    Image Bar(string name) { return canvas.transform.Find("Timers/" + name).GetComponent<Image>(); }
    /// <summary>
    /// The dish is the plate's first child, replaced by each product as it cooks or is dressed.
    /// </summary>
    static GameObject Food(GameObject plate) { return plate.transform.GetChild(0).gameObject; }
    static int Coins { get { return PlayerPrefs.GetInt(SharedPreferences.coinsCount); } }
    /// <summary>
    /// Count(i) is the CurrentCount of main ingredient i.
    /// </summary>
    static int Count(int i) { return MainGameController.mainIngredientsInfo[i].CurrentCount; }

    [Theory, InlineData(1), InlineData(3)]
    public void PlateBakedInAnOvenIsServedPaidAndSentHome(int restaurant)
    {
        Kitchen(restaurant, 1); // orders "1M", "1A", ...
        Tap(MBase);
        Tap(MTop);
        // Each tap adds its factory ID in order, so MBase then MTop gives {1, 3}.
        Assert.Equal(new[] { 1, 3 }, Items(plateM));
        Assert.Equal("M", Food(plateM).name);
        Drag(MHome, OvenAt[0]);
        Assert.True(Vector3.Distance(At(plateM), OvenAt[0]) < 0.5f);
        Assert.False(OvenEmpty(0));
        Tap(ABase);
        Tap(ATop);
        Drag(AHome, OvenAt[2]);
        Image green = Bar("Green3_1"), red = Bar("Red3_1");
        Host.Seconds(6);
        // At 6 s the green bar is roughly half full and the red bar is empty. By 13.6 s both
        // plates are cooked and hold their 3_C and 4_C products.
        Assert.True(green.gameObject.activeSelf && green.fillAmount > 0.4f && green.fillAmount < 0.55f);
        Assert.Equal(0f, red.fillAmount);
        Assert.False(Cooked(plateM));
        Host.Seconds(7.6f);
        Assert.True(Cooked(plateM) && Cooked(plateA));
        Assert.Equal("3_C", Food(plateM).tag);
        Assert.Equal("4_C", Food(plateA).tag);
        Assert.False(green.gameObject.activeSelf);
        // Once cooked, the green bar hides and the red bar is showing and filling.
        Assert.True(red.gameObject.activeSelf && red.fillAmount > 0);

        Serve(plateA); // the customer wants M: the plate comes back
        Assert.Equal(AHome, At(plateA));
        Assert.True(plateA.activeSelf && Cooked(plateA));
        Assert.Equal(0, Coins);
        Serve(plateM);
        // M pays 16. Serving it resets the plate, inactive at home with no dish, and frees its
        // oven. The customer's order then moves to "1A".
        Assert.Equal(16, Coins);
        Assert.False(plateM.activeSelf);
        Assert.Equal(MHome, At(plateM));
        Assert.Equal(0, plateM.transform.childCount);
        Assert.True(OvenEmpty(0));
        Assert.Equal("1A", customer.GetComponent<CustomerController>().order);
        Serve(plateA); // served again, now wanted
        // A adds 12 (28 - 16).
        Assert.Equal(28, Coins);
        Assert.False(plateA.activeSelf);
        // Serving both returns every main-ingredient count to 0, and the stations can create
        // again.
        Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { Count(0), Count(1), Count(2), Count(3) });
        Assert.True(MainGameController.mainIngredientsInfo[0].CanCreate && MainGameController.mainIngredientsInfo[3].CanCreate);
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(1), InlineData(3)]
    public void PlateLeftInTheOvenBurnsAndTheBinEmptiesIt(int restaurant)
    {
        Kitchen(restaurant, 1);
        Tap(MBase);
        Tap(MTop);
        Drag(MHome, OvenAt[0]);
        float baked = Time.time;
        dynamic cook = Part(plateM, "IngredientsCookHandler");
        Host.Seconds(14);
        // The plate is held from 14 s to 22 s of the bake and does not burn while dragged.
        Press(At(plateM), Away); // held past the burning time: no burn while dragged
        Host.Seconds(8);
        Assert.False(cook.isDishBurned);
        Drop(); // back into its oven, where it burns
        Host.Step();
        Assert.True(cook.isDishBurned);
        // Burning happens past 18 s for restaurant 1 and 20 s for restaurant 3.
        Assert.True(Time.time - baked > (r == 1 ? 18 : 20));
        var dark = new Color(0.1f, 0.1f, 0.1f, 1f);
        // A burnt plate and its dish are tinted 0.1 grey, and the burnt-dish total rises to 1.
        Assert.Equal(dark, plateM.GetComponent<Renderer>().material.color);
        Assert.Equal(dark, Food(plateM).GetComponent<Renderer>().material.color);
        Assert.Equal(1, PlayerPrefs.GetInt(SharedPreferences.totalDishesBurnt));

        // The bin resets the plate to white with no dish, frees the oven, plays its sound and
        // returns the M-side counts to 0.
        Drag(At(plateM), BinAt);
        Assert.False(plateM.activeSelf);
        Assert.Equal(0, plateM.transform.childCount);
        Assert.Equal(Color.white, plateM.GetComponent<Renderer>().material.color);
        Assert.True(OvenEmpty(0));
        Assert.True(GameObject.Find("Bin").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(0, Count(0) + Count(2));
        Tap(MBase); // the plate is free for the next dish
        Assert.True(plateM.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(1), InlineData(3)]
    public void DressingsOnCookedPlatesMakeTheDressedProducts(int restaurant)
    {
        Kitchen(restaurant, 1);
        BakeBoth(13.6f);
        Drag(DressingAt[0], At(plateM));
        Assert.Equal("MD1", Food(plateM).tag);
        Drag(DressingAt[1], At(plateM));
        Assert.Equal("MD1D2", Food(plateM).tag);
        Drag(DressingAt[2], At(plateA));
        Assert.Equal("AD1", Food(plateA).tag);
        // Dressing f adds item f + 4: M {1, 3} with dressings 1 and 2 becomes {1, 3, 5, 6}, and A
        // {2, 4} with dressing 3 becomes {2, 4, 7}.
        Assert.Equal(new[] { 1, 3, 5, 6 }, Items(plateM));
        Assert.Equal(new[] { 2, 4, 7 }, Items(plateA));
        Serve(plateM);
        // The dressed M still pays 16.
        Assert.Equal(16, Coins);
        Assert.False(plateM.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(1), InlineData(3)]
    public void DressingNeedsACookedPlateOfItsKindAndGoesOnOnce(int restaurant)
    {
        Kitchen(restaurant, 1);
        Tap(MBase);
        Tap(MTop);
        // A dressing dropped on an uncooked plate leaves its dish unchanged.
        Drag(DressingAt[1], MHome);
        Assert.Equal("M", Food(plateM).name);
        Drag(MHome, OvenAt[0]);
        Tap(ABase);
        Tap(ATop);
        Drag(AHome, OvenAt[2]);
        Host.Seconds(13.6f);
        Drag(DressingAt[1], At(plateM));
        // The repeated dressing 2 is not added again, and dressing 1 is refused by plate A, which
        // keeps 4_C.
        Drag(DressingAt[1], At(plateM));
        Drag(DressingAt[0], At(plateA));
        Assert.Equal("MD2", Food(plateM).tag);
        Assert.Equal(new[] { 1, 3, 6 }, Items(plateM));
        Assert.Equal("4_C", Food(plateA).tag);
        GameObject dispenser = GameObject.Find("Dressing1");
        // After a refused drop, the dispenser is visible again and holds no leftover dressing.
        Assert.True(dispenser.GetComponent<Renderer>().enabled);
        Assert.Equal(0, dispenser.transform.childCount);
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(1), InlineData(3)]
    public void DrinkFillsIsServedAndRefillsAfterTheButton(int restaurant)
    {
        Kitchen(restaurant, 9); // orders "1S,1D", ...
        dynamic drink = Part(cup, "DrinksPrepHandler");
        // prepTime is read from the handler, so the check works for either restaurant: not full
        // 0.2 s before it and full 0.2 s after it.
        float prep = drink.prepTime;
        Sprite full = drink.animationSprites[r == 1 ? 8 : 5];
        SpriteRenderer glass = cup.GetComponent<SpriteRenderer>();
        DrinkButtons_0.Instance.OnDrinkButtonPressed();
        Host.Seconds(prep - 0.2f);
        Assert.NotSame(full, glass.sprite);
        Host.Seconds(0.4f);
        Assert.Same(full, glass.sprite);
        Assert.False(drink.drinkTimer.gameObject.activeSelf);
        Serve(cup);
        // A drink pays 5. The cup then returns home with its handler disabled until the button is
        // pressed again.
        Assert.Equal(5, Coins);
        Assert.False(drink.enabled);
        Assert.Equal(CupAt, At(cup));
        DrinkButtons_0.Instance.OnDrinkButtonPressed();
        Host.Step();
        Assert.NotSame(full, glass.sprite);
        Host.Seconds(prep + 0.2f);
        Assert.Same(full, glass.sprite);
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(1), InlineData(3)]
    public void MissedOrRefusedDrinkComesBackFull(int restaurant)
    {
        Kitchen(restaurant, 9); // the first customer wants one S and one D
        dynamic drink = Part(cup, "DrinksPrepHandler");
        SpriteRenderer glass = cup.GetComponent<SpriteRenderer>();
        DrinkButtons_0.Instance.OnDrinkButtonPressed();
        Host.Seconds(drink.prepTime + 0.2f);
        Sprite full = glass.sprite;
        // A cup dropped away from the customer comes home still full.
        Drag(CupAt, Away); // missed: home again, full and ready
        Assert.Equal(CupAt, At(cup));
        Serve(cup);
        Assert.Equal(5, Coins);
        DrinkButtons_0.Instance.OnDrinkButtonPressed();
        Host.Seconds(drink.prepTime + 0.2f);
        // A second drink the order does not want comes home full and pays nothing.
        Serve(cup); // a second D is not wanted
        Assert.Equal(CupAt, At(cup));
        Assert.Same(full, glass.sprite);
        Assert.Equal(5, Coins);
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(1), InlineData(3)]
    public void SideOrderCooksAndIsServedFromLevelNine(int restaurant)
    {
        Kitchen(restaurant, 9); // orders "1S,1D", ...
        // cookingTime is a static field, so reflection reads it with a null target.
        float cooking = (float)Type("SideOrderHandler").GetField("cookingTime").GetValue(null);
        Tap(SideAt);
        // A second tap adds nothing while the spot is taken.
        Tap(SideAt);
        Assert.Equal(1, spot.transform.childCount);
        GameObject sideOrder = spot.transform.GetChild(0).gameObject;
        // While cooking, the side order is hidden and sideOrderInfo[0] cannot create another.
        Assert.False(sideOrder.GetComponent<Renderer>().enabled);
        Assert.False(MainGameController.sideOrderInfo[0].CanCreate);
        Host.Seconds(cooking);
        Assert.True(sideOrder.GetComponent<Renderer>().enabled);
        Serve(sideOrder);
        Assert.Equal(5, Coins);
        // Serving destroys the side order, frees the spot, and the station can place again.
        Assert.True(sideOrder == null);
        Assert.True(Part(spot, "SideOrderPlacementHandler").isSideOrderSpotEmpty);
        Assert.Equal(0, MainGameController.sideOrderInfo[0].CurrentCount);
        Tap(SideAt);
        Assert.Equal(1, spot.transform.childCount);
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(1), InlineData(3)]
    public void PlatesDressingsDrinksAndSideOrdersAreDraggedWithAMouseToo(int restaurant)
    {
        // Replays four of the scenarios above through PlayWithAMouse.
        PlayWithAMouse(() => PlateBakedInAnOvenIsServedPaidAndSentHome(restaurant), () => DressingsOnCookedPlatesMakeTheDressedProducts(restaurant),
            () => DrinkFillsIsServedAndRefillsAfterTheButton(restaurant), () => SideOrderCooksAndIsServedFromLevelNine(restaurant));
    }

    [Theory, InlineData(1), InlineData(3)]
    public void AFingerSlidingAcrossTheStationsPlacesNothing(int restaurant)
    {
        Kitchen(restaurant, 9);
        // The drag starts left of MBase and crosses the stations, yet places no plate and no side
        // order. Plain taps afterwards still work.
        Drag(new Vector3(-8, -4), SideAt);
        Assert.False(plateM.activeSelf || plateA.activeSelf);
        Assert.Equal(0, spot.transform.childCount);
        Tap(MBase);
        Tap(SideAt);
        Assert.True(plateM.activeSelf);
        Assert.Equal(1, spot.transform.childCount);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void CookedPlateDroppedWithNoCustomerGoesHomeAndTakesADressing()
    {
        Kitchen(3, 1);
        // With the customer inactive, a drop has no one to serve.
        customer.SetActive(false);
        Tap(MBase);
        Tap(MTop);
        Drag(MHome, OvenAt[0]);
        Host.Seconds(13.6f);
        Drag(At(plateM), Away); // nobody to serve: home again, a main plate still
        Assert.Equal(MHome, At(plateM));
        Drag(DressingAt[0], MHome);
        Assert.Equal("MD1", Food(plateM).tag);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>
    /// 4.9 and 3.5 are 70% of 7 and 5 seconds; the window is checked on each of two fills.
    /// </summary>
    [Theory, InlineData(1, 4.9f), InlineData(3, 3.5f)]
    public void FastDrinksUpgradeCutsPrepTimeTo70PercentOnEveryFill(int restaurant, float prep)
    {
        // The upgrade is stored before Kitchen runs, so the level starts with it.
        PlayerPrefs.SetInt(SharedPreferences.specialUpgrades[restaurant, 3], 1);
        Kitchen(restaurant, 9);
        Sprite full = Part(cup, "DrinksPrepHandler").animationSprites[r == 1 ? 8 : 5];
        SpriteRenderer glass = cup.GetComponent<SpriteRenderer>();
        for (int fill = 0; fill < 2; fill++)
        {
            DrinkButtons_0.Instance.OnDrinkButtonPressed();
            Host.Seconds(prep - 0.2f);
            Assert.NotSame(full, glass.sprite);
            Host.Seconds(0.4f);
            Assert.Same(full, glass.sprite);
            Serve(cup);
        }
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(1, 3f), InlineData(3, 6f)]
    public void FastSideOrderUpgradeCutsCookingTimeTo70PercentOnEveryLevel(int restaurant, float cooking)
    {
        for (int level = 9; level <= 10; level++)
        {
            // Statics survive the reset, so a cut applied on every level must not compound. Each
            // level expects cooking * 0.7.
            Host.Reset(); // the next level's kitchen: prefs are set again, the game's statics stay
            PlayerPrefs.SetInt(SharedPreferences.specialUpgrades[restaurant, 2], 1);
            Kitchen(restaurant, level);
            Tap(SideAt);
            Renderer side = spot.transform.GetChild(0).GetComponent<Renderer>();
            // Worked example for restaurant 1: 3 * 0.7 = 2.1 s, so the side order is hidden at 1.9
            // s and shown by 2.3 s.
            Host.Seconds(cooking * 0.7f - 0.2f);
            Assert.False(side.enabled);
            Host.Seconds(0.4f);
            Assert.True(side.enabled);
        }
        // Writes the base time back into the static field, since statics persist into later tests.
        Type("SideOrderHandler").GetField("cookingTime").SetValue(null, cooking);
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(1), InlineData(3)]
    public void SideOrderStationWaitsForLevelNine(int restaurant)
    {
        Kitchen(restaurant, 8);
        // At level 8 the station places nothing.
        Tap(SideAt);
        Assert.Equal(0, spot.transform.childCount);
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(1), InlineData(3)]
    public void BakingTutorialFollowsTwoDishesToItsEnd(int restaurant)
    {
        Kitchen(restaurant, 0);
        // The step IDs are recorded after each action; the whole sequence is checked at the end.
        var steps = new List<int> { tutorial.stepID };
        Tap(MBase);
        Tap(MTop);
        steps.Add(tutorial.stepID);
        Drag(MHome, OvenAt[0]);
        Host.Step();
        Assert.True(tutorial.stoveHighlights[0].activeSelf);
        Host.Seconds(13.5f);
        // During the tutorial, the oven's bar stays at 0.
        Assert.Equal(0f, Bar("Green3_1").fillAmount); // the bars wait for the tutorial
        steps.Add(tutorial.stepID);
        Drag(At(plateM), MHome);
        steps.Add(tutorial.stepID);
        Tap(ABase);
        Tap(ATop);
        steps.Add(tutorial.stepID);
        Drag(AHome, OvenAt[2]);
        Host.Step();
        Assert.True(tutorial.stoveHighlights[1].activeSelf);
        Host.Seconds(13.5f);
        steps.Add(tutorial.stepID);
        Drag(At(plateA), AHome);
        steps.Add(tutorial.stepID);
        Assert.True(tutorial.isTutorialActive);
        Drag(AHome, Away);
        // The expected sequence ends at step 4, when the tutorial turns inactive after plate A
        // leaves its home.
        Assert.Equal(new[] { 1, 3, 8, 11, 13, 18, 4 }, steps);
        Assert.False(tutorial.isTutorialActive);
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(1), InlineData(3)]
    public void DressingTutorialEndsWithTheSecondDressedDish(int restaurant)
    {
        Kitchen(restaurant, GameData.unlockMainDishDressing1AtLevel);
        // Starting at the first dressing unlock level selects the dressing tutorial.
        Assert.Equal(TutorialControllerBake.TutorialType.Tut_Dressing, tutorial.tutorialType);
        Tap(MBase);
        Tap(MTop);
        Drag(MHome, OvenAt[0]);
        Host.Seconds(13.5f);
        Drag(At(plateM), MHome);
        Assert.Equal(11, tutorial.stepID);
        Tap(ABase);
        Tap(ATop);
        Drag(AHome, OvenAt[2]);
        Host.Seconds(13.5f);
        Assert.Equal(18, tutorial.stepID);
        // Dressing plate A takes the tutorial from step 18 to step 4 and ends it.
        Drag(DressingAt[2], At(plateA));
        Assert.Equal("AD1", Food(plateA).tag);
        Assert.Equal(4, tutorial.stepID);
        Assert.False(tutorial.isTutorialActive);
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(1), InlineData(3)]
    public void OvenLightDoorAndSoundFollowTheBake(int restaurant)
    {
        Kitchen(restaurant, 1);
        Tap(MBase);
        Tap(MTop);
        Renderer door = ovens[0].GetComponent<Renderer>();
        // The door's starting material counts as closed; the open material comes from the oven's
        // image handler.
        Material closed = door.material, open = Part(ovens[0], "CookingWareImageHandler").openOven;
        SpriteRenderer light = ovens[0].transform.GetChild(0).GetComponent<SpriteRenderer>();
        Sprite off = light.sprite;
        AudioSource sound = ovens[0].GetComponent<AudioSource>();
        // The door opens while a plate is pressed over the oven and closes after the drop.
        Press(MHome, OvenAt[0]);
        Assert.Same(open, door.material);
        Drop();
        Host.Step();
        Assert.Same(closed, door.material);
        Tap(ABase); // the A plate's first activation leaves the baking oven's sound on
        var frames = new HashSet<Sprite>();
        int started = sound.playCount;
        // Eight samples, 0.5 s apart: the light shows more than one frame and never the off
        // sprite.
        for (int i = 0; i < 8; i++)
        {
            Host.Seconds(0.5f);
            frames.Add(light.sprite);
        }
        Assert.True(frames.Count > 1 && !frames.Contains(off));
        // Over those 4 s, the sound starts 6 to 8 times.
        Assert.InRange(sound.playCount - started, 6, 8); // at most twice a second
        Host.Seconds(10); // cooked: MD1S is "false" again and the sound stops coming
        Assert.Equal("false", PlayerPrefs.GetString("MD1S"));
        int plays = sound.playCount;
        Host.Seconds(2);
        Assert.Equal(plays, sound.playCount);
        // Taking the cooked plate out opens the door and silences the oven. After the drop, the
        // light is back to off.
        Press(At(plateM), MHome);
        Assert.Same(open, door.material);
        Assert.False(sound.isPlaying);
        Drop();
        Host.Step();
        Assert.Same(closed, door.material);
        Assert.Same(off, light.sprite);
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(1), InlineData(3)]
    public void FastMainUpgradeAndOvenSoundHoldForEveryBakeOfAPlate(int restaurant)
    {
        // Index 0 of the special upgrades is the fast-main upgrade tested here.
        PlayerPrefs.SetInt(SharedPreferences.specialUpgrades[restaurant, 0], 1);
        Kitchen(restaurant, 1); // orders "1M", "1A", ...
        AudioSource sound = ovens[0].GetComponent<AudioSource>();
        for (int bake = 0; bake < 2; bake++)
        {
            Tap(MBase);
            Tap(MTop);
            Drag(MHome, OvenAt[0]);
            int started = sound.playCount;
            // With the upgrade, M is not cooked at 9.6 s and is cooked by 10.1 s, and the oven
            // sound starts more than 10 times meanwhile.
            Host.Seconds(9.6f);
            Assert.False(Cooked(plateM));
            Assert.True(sound.playCount - started > 10);
            Host.Seconds(0.5f);
            Assert.True(Cooked(plateM));
            // The plate is taken out before serving; the second round shows the cut and the sound
            // hold for a repeat bake.
            Drag(At(plateM), MHome);
            Serve(plateM);
        }
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(1), InlineData(3)]
    public void UncookedPlateTakesTheFirstFreeActiveOvenWithinReach(int restaurant)
    {
        Kitchen(restaurant, 1);
        Tap(ABase);
        Tap(ATop);
        // Plate A occupies oven 0 first.
        Drag(AHome, OvenAt[0]);
        Tap(MBase);
        Tap(MTop);
        // The midpoint of ovens 0 and 1 is (-0.2, 2).
        Vector3 between = (OvenAt[0] + OvenAt[1]) / 2;
        ovens[1].SetActive(false);
        // With oven 1 inactive and oven 0 taken, the plate goes home and does not start cooking.
        Drag(MHome, between);
        Assert.Equal(MHome, At(plateM));
        Assert.False(Part(plateM, "IngredientsCookHandler").enabled);
        ovens[1].SetActive(true);
        // Once oven 1 is active again, the same drop puts the plate there and starts cooking.
        Drag(MHome, between);
        Assert.True(Vector3.Distance(At(plateM), OvenAt[1]) < 0.5f);
        Assert.False(OvenEmpty(1));
        Assert.True(Part(plateM, "IngredientsCookHandler").enabled);
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(1), InlineData(3)]
    public void CookedPlateSnapsBackUnlessTakenOutAndThenNeverBurns(int restaurant)
    {
        Kitchen(restaurant, 1);
        Tap(MBase);
        Tap(MTop);
        Drag(MHome, OvenAt[0]);
        Host.Seconds(13.5f);
        Vector3 inOven = At(plateM);
        // A cooked plate dropped away from its home snaps back into the oven.
        Drag(inOven, Away);
        Assert.Equal(inOven, At(plateM));
        // Dropping it at its home frees the oven and hides the red bar.
        Drag(inOven, MHome);
        Assert.Equal(MHome, At(plateM));
        Assert.True(OvenEmpty(0));
        Assert.False(Bar("Red3_1").gameObject.activeSelf);
        Drag(MHome, OvenAt[1]); // a cooked plate goes into no oven
        Assert.Equal(MHome, At(plateM));
        Assert.True(OvenEmpty(1));
        // Ten seconds out of the oven do not burn it, and the burnt-dish total stays at 0.
        Host.Seconds(10);
        Assert.False(Part(plateM, "IngredientsCookHandler").isDishBurned);
        Assert.Equal(0, PlayerPrefs.GetInt(SharedPreferences.totalDishesBurnt));
        Assert.Empty(Host.Exceptions);
    }

    [Theory, InlineData(1), InlineData(3)]
    public void PlateKeepsItsOwnTimerBarsWhateverWasTappedLast(int restaurant)
    {
        Kitchen(restaurant, 1);
        Tap(MBase);
        Tap(MTop);
        // ABase is tapped before M goes in and ATop after. Both plates' own green bars still
        // progress, and both finish.
        Tap(ABase);
        Drag(MHome, OvenAt[0]);
        Tap(ATop);
        Drag(AHome, OvenAt[2]);
        Host.Seconds(6);
        Assert.True(Bar("Green3_1").fillAmount > 0.4f && Bar("Green4_1").fillAmount > 0.4f);
        Host.Seconds(7.6f);
        Assert.True(Cooked(plateM) && Cooked(plateA));
        Assert.Empty(Host.Exceptions);
    }
}
