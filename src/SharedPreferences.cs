/// <summary>
/// The PlayerPrefs keys of the game, one distinct name each. The arrays hold one key per level,
/// target, restaurant or item.
/// </summary>
public static class SharedPreferences {

    /// <summary>
    /// Each key's string is the same as its field name, and PlayerPrefs finds a saved value by that
    /// string alone. Changing a string (not the field name) leaves earlier saves unread, so that
    /// value starts again from its reader's default.
    /// </summary>
    public const string AL = "AL";
    public const string AM = "AM";
    public const string CB = "CB";
    public const string ActiveDishID = "ActiveDishID";
    public const string ActiveStoveID = "ActiveStoveID";
    public const string InfoPopupID = "InfoPopupID";
    /// <summary>
    /// InitScript.Awake writes 3 here when the key is missing, and GetLife's default and AddLife's
    /// cap both read it: with 3 stored and 2 lives, AddLife(5) stops at 3.
    /// </summary>
    public const string NoOfMaximumLife = "NoOfMaximumLife";
    public const string SBR_coins = "SBR_coins";
    public const string SBR_gems = "SBR_gems";
    public const string SOcounter = "SOcounter";
    public const string alertcounterafterno = "alertcounterafterno";
    /// <summary>
    /// Held as an int: a served item adds its price, a finished MoreCoins video adds 100 and a
    /// kitchen upgrade takes 1000, so 1200 coins become 200.
    /// </summary>
    public const string coinsCount = "coinsCount";
    /// <summary>
    /// Also an int; only the kitchen upgrade from level 2 to 3 spends diamonds, 5 of them, and it
    /// is refused while fewer are saved.
    /// </summary>
    public const string diamondsCount = "diamondsCount";
    public const string didSBRFinish = "didSBRFinish";
    public const string newRemoveAdsCounter = "newRemoveAdsCounter";
    public const string rateCounter = "rateCounter";
    public const string totalDishesBurnt = "totalDishesBurnt";
    public const string videoAdCounter = "videoAdCounter";

    public const string AdMobInterstitial_ID = "AdMobInterstitial_ID";
    public const string AppLovin_ID = "AppLovin_ID";
    public const string Chartboost_ID = "Chartboost_ID";
    public const string Chartboost_SIG = "Chartboost_SIG";
    public const string UnityAds_ID = "UnityAds_ID";
    public const string Combo_1_Purchased = "Combo_1_Purchased";
    public const string Combo_2_Purchased = "Combo_2_Purchased";
    public const string Combo_3_Purchased = "Combo_3_Purchased";
    public const string CurrentScene = "CurrentScene";
    public const string InappIsPurchases = "InappIsPurchases";
    public const string RateUsNoPressed = "RateUsNoPressed";
    public const string SBR_text = "SBR_text";
    public const string SceneToBeLoaded = "SceneToBeLoaded";
    public const string canRate = "canRate";
    public const string canShowCustomPopup = "canShowCustomPopup";
    public const string canShowSpecialOffer = "canShowSpecialOffer";
    public const string customPopupText = "customPopupText";
    public const string customPopupTitle = "customPopupTitle";
    public const string customPopupURL = "customPopupURL";
    public const string isAllRestaurantsUnlocked = "isAllRestaurantsUnlocked";
    public const string isFiveLifePurchased = "isFiveLifePurchased";
    public const string isRestaurant1Unlocked = "isRestaurant1Unlocked";
    public const string isRestaurant2Unlocked = "isRestaurant2Unlocked";
    public const string isRestaurant3Unlocked = "isRestaurant3Unlocked";
    public const string isRestaurant4Unlocked = "isRestaurant4Unlocked";
    public const string isSpecialOfferPurchased = "isSpecialOfferPurchased";
    public const string isTime30Purchased = "isTime30Purchased";
    /// <summary>
    /// Stored as a string: only the exact value "true" makes SpendLife return without spending, and
    /// any other value or none spends as usual.
    /// </summary>
    public const string isUnlimitedLifePurchased = "isUnlimitedLifePurchased";
    public const string isUnlimitedTimePurchased = "isUnlimitedTimePurchased";
    public const string newRemoveAdsText = "newRemoveAdsText";
    public const string rateUs = "rateUs";
    /// <summary>
    /// The same string rule applies: only "true" stops ShowNormalAds and MoreCoins before any ad
    /// network is asked.
    /// </summary>
    public const string removeAds = "removeAds";
    public const string showThreeAds = "showThreeAds";

    /// <summary>Saved time of each level, index = level - 1.</summary>
    public static readonly string[] TargetTime = Keys("TargetTime", GameData.totalLevels);
    /// <summary>Saved score of each level's three targets.</summary>
    public static readonly string[,] TargetScore = Keys("TargetScore", GameData.totalLevels, 3);
    /// <summary>Per restaurant: 0 fast main, 1 fast appetizer, 2 fast side order, 3 fast drinks (1 = owned).</summary>
    public static readonly string[,] specialUpgrades = Keys("specialUpgrades", GameData.totalRestaurants, 4);
    /// <summary>
    /// Three keys per restaurant, named like drinksMaxCounts_0_2 for restaurant 0, column 2.
    /// </summary>
    public static readonly string[,] drinksMaxCounts = Keys("drinksMaxCounts", GameData.totalRestaurants, 3);
    /// <summary>Per restaurant, one per MainGameController.mainIngredientsInfo entry; 0 is the kitchen upgrade level.</summary>
    public static readonly string[,] mainIngredientsMaxCounts = Keys("mainIngredientsMaxCounts", GameData.totalRestaurants, 4);

    /// <summary>
    /// Appends an underscore and the 0-based index, so Keys("TargetTime", 3) gives TargetTime_0 to
    /// TargetTime_2, and level 1's time lives under TargetTime_0. A count of 0 gives an empty
    /// array.
    /// </summary>
    static string[] Keys(string name, int count) {
        string[] keys = new string[count];
        for (int i = 0; i < count; i++) {
            keys[i] = name + "_" + i;
        }
        return keys;
    }

    /// <summary>
    /// Fills the keys row by row as name_row_column. For mainIngredientsMaxCounts, restaurant 2's
    /// kitchen level is mainIngredientsMaxCounts_2_0, and MainGameController.Awake reads that row's
    /// four keys with a default of 1.
    /// </summary>
    static string[,] Keys(string name, int rows, int columns) {
        string[,] keys = new string[rows, columns];
        for (int i = 0; i < rows; i++) {
            for (int j = 0; j < columns; j++) {
                keys[i, j] = name + "_" + i + "_" + j;
            }
        }
        return keys;
    }
}
