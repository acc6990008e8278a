using UnityEngine;

/// <summary>
/// Everything here is static, so values filled in by Awake are shared by all scenes. Code that
/// reads them before this component's Awake has run sees zeros or null order lists.
/// </summary>
public class GameData : MonoBehaviour {

    public static int totalRestaurants = 5; // Total number of restaurants with different stories
    public static int totalLevels = 20;   // Total number of game levels in team restaurant
    public static int totalItems = 9;     // Different Items which customer can order
    public static int unlockMainDishDressing1AtLevel = 2;
    public static int unlockMainDishDressing2AtLevel = 5;
    public static int unlockSideOrderAtLevel = 9;
    public static int unlockAppetizerDressingAtLevel = 7;

    public static int RunKitchenUpgradeTutorialAtLevel = 3;
    /// <summary>
    /// This is the number of dishes added per refill.
    /// </summary>
    public static int NoOfDishesToAddWhenRefill = 5;        // How many dishes to add after user has used one dish from kitchen
    public static int NoOfGemsRequiredToRefillFAST = 2;     // How many gems required to add 5 dishes after user has used one dish from kitchen
    public static float NoOfSecondsToFreezeCustomerPatience = 10f; // How many seconds to freez customer patience if player has freez thing available
    public static int NoOfGemsRequiredToFreezePatience = 2;        // How many gems required to freez time
    public static float NoOfSecondsToStopGameTimer = 20f;  // How many seconds to stop game timer
    public static int NoOfGemsRequiredToStopTimer = 2;          // How many gems required to stop timer for few seconds
    /// <summary>
    /// Compared with a level number. It is independent of EnableFreezePatienceTutAtLevel, so the
    /// tutorial can appear before the button is enabled.
    /// </summary>
    public static int EnableFreezeTimeButtonAtLevel = 8;    // At which level freez button should be turned on to get access of customers freez game item
    public static int EnableFreezePatienceTutAtLevel = 5;   // At which level we want to show customers freeze patience tut
    public static int ShowTopBarTutAtLevel = 1;             // At which level we want to show top bar tuts

    /// <summary>
    /// This is a large float used as a time value that will not run out in practice.
    /// </summary>
    public static float UnlimitedTime = 999999f;

    /// <summary>
    /// These array sizes are fixed from totalLevels when the class is first loaded. Changing
    /// totalLevels later does not resize them. Index i holds level i + 1.
    /// </summary>
    public static float[] TimePerLevel = new float[totalLevels];
    /// <summary>
    /// This is filled from TimePerLevel plus 30 seconds. For example, a level with no saved time
    /// gets 120 + 3 + 30 = 153.
    /// </summary>
    public static float[] TimePerLevelWith30Update = new float[totalLevels];
    /// <summary>
    /// These times never read PlayerPrefs. Level 1 gets 120 seconds and every other level gets 140.
    /// </summary>
    public static float[] TimePerLevelPlist = new float[totalLevels];

    /// <summary>
    /// Each entry is one level's customer queue, one string per customer. An order is a
    /// comma-separated list of count-and-letter pairs. For example, "2A,1M" is two of A and one of
    /// M.
    /// </summary>
    public static string[][] customersOrder = new string[totalLevels][];

    /// <summary>
    /// The index is the item number, 0 to totalItems - 1. Every slot is assigned in InitPrices.
    /// </summary>
    public static float[] pricePerItem = new float[totalItems];
    /**
     * Unlock conditions for restaurants.
     */
    public static int[,] unlockRestaurantsRequirements = new int[,] { { 1, 0, 0 },      // if not unlocked at level then unlock at coins or gems
                                                                       { 1, 25000, 1800 },   // if not unlocked at level then unlock at coins or gems
                                                                       { 1, 50000, 3000 },    // if not unlocked at level then unlock at coins or gems
                                                                       {1, 5000, 100 }, // if not unlocked at level then unlock at coins or gems
                                                                       { 0, 10000, 300 } }; // if not unlocked at level then unlock at coins or gems

    /**
     * Three targets per level which shouls be completed to complete a level
     */
    public static int[,] levelMissionsRequirementPlist = new int[,] { { 80, 90, 100 },     // level 1 score
                                                                   { 90, 100, 110 },     // level 2 score
                                                                   { 120, 145, 170 },    // level 3 score
                                                                   { 130, 155, 180 },    // level 4 score
                                                                   { 150, 175, 200 },    // level 5 score
                                                                   { 151, 175, 200 },    // level 6 score
                                                                   { 152, 175, 200 },    // level 7 score
                                                                   { 153, 175, 200 },    // level 8 score
                                                                   { 154, 175, 200 },    // level 9 score
                                                                   { 155, 175, 200 },    // level 10 score
                                                                   { 156, 175, 200 },    // level 11 score
                                                                   { 157, 175, 200 },    // level 12 score
                                                                   { 158, 175, 200 },    // level 13 score
                                                                   { 159, 175, 200 },    // level 14 score
                                                                   { 160, 175, 200 },   // level 15 score
                                                                   { 161, 175, 200 },    // level 16 score
                                                                   { 162, 175, 200 },    // level 17 score
                                                                   { 163, 175, 200 },   // level 18 score
                                                                   { 164, 175, 200 },    // level 19 score
                                                                   { 165, 175, 200 } };  // level 20 score

    // If Target is set in PlayerPref this should be utilized
    public static int[,] levelMissionsRequirement = new int[(totalLevels * 3) / 2, 3];

    /**
     * Initialize all game data when game is started game data will be initialized 
     * 
     * 1. Customers orders
     * 
     * 2. Product prices
     */
    void Awake () {
		// Order matters here. InitTimePerLevelAfterUpdate reads TimePerLevel, so it must run after
		// InitTimePerLevel. If it ran first, every extended time would be 0 + 30.
		InitOrders();
        InitPrices();
        InitTimePerLevel();
        InitLevelMissionsRequirement();
        InitTimePerLevelAfterUpdate();
        InitTimePerLevelPlist();
    }

    /// <summary>
    /// Each level's queue length is set by its literal array, so levels have different customer
    /// counts. For example, level 1 has 8 and level 20 has 26.
    /// </summary>
    private void InitOrders() {
        Debug.Log("Loading Game Data");
        // Letters used are M, A, D and S. S first appears at index 9 (level 10). This lines up
        // with unlockSideOrderAtLevel = 9 if that value is zero-based.
        customersOrder[0] = new string[] { "1M", "1A", "1M,1D", "1D", "1M,1D", "1M", "1A", "1M" };
        customersOrder[1] = new string[] { "1M", "1A", "1M,1D", "1D", "1M", "1M,1D", "1D", "1M", "1A" };
        customersOrder[2] = new string[] { "1M,1M", "1A", "1D", "1M", "1M,1D", "1A", "1M", "1D", "1A", "1D", "1M", "1M", "1A", "1M" };
        customersOrder[3] = new string[] { "1A", "1M", "1D", "1M", "1A", "1M,1A", "1D", "1M,1D", "1D,1A", "1M", "1D", "1M", "1D", "1A", "1M" };
        customersOrder[4] = new string[] { "1M,1D", "1M,1D", "1A", "1D", "1A", "2M", "1A", "1D", "1M", "1A", "2M", "1D", "1A,1D", "1M" };
        customersOrder[5] = new string[] { "1A,1D", "1M", "2A", "1D", "1A,1D", "1M", "2A", "1A,1D", "1M", "1D", "1A,1M", "1M", "1A", "1M" };
        customersOrder[6] = new string[] { "1A,1M", "2A", "1D", "1A,1D", "1D", "1M,1D", "1A", "1M,1D", "1A,1D", "1A", "1D", "1M", "2A", "1M" };
        customersOrder[7] = new string[] { "1D", "1A,1D", "1D", "1A,1D", "1A,1M", "1A", "1D", "1D", "1M,1D", "1A", "1D", "1A,1D", "1M", "1A", "1M", "1D", "1A", "1M" };
        customersOrder[8] = new string[] { "1M,1A,1D", "1D,1A", "1D", "1A", "1D", "1M,1A,1D", "1D,1A", "1D", "1A", "1D,1D", "1A,1D", "2M", "1D", "1M", "1D", "1A", "1D", "1D,1M", "1D,1D,1A" };
        customersOrder[9] = new string[] { "1S,1D", "1S,1M", "2A", "1D", "1M,1S", "1M,1D", "1A", "1S,1A", "1D,1M", "1D,1A", "1S,1M", "1A,1D", "2S", "1M,1A", "1S", "1D", "1A", "1M,1S", "1A,1S", "1S", "1M" };

        customersOrder[10] = new string[] { "1A", "1M", "1A,1S,1D", "1S,1D", "1M,1S", "1A,1S", "2S", "1D", "1D,1S", "1D", "1M,1S", "1S,1D", "1D,1A,1S", "1M,1A,1S", "1D", "1S", "1D,1S,1A" };
        customersOrder[11] = new string[] { "1M,1D,1S", "1M,1S", "1A,1D,1S", "2D", "1M,1A", "1M,1S,1D", "1D,1S", "3S", "1S,1D", "1A", "1D,1M", "1M,1S", "1D,2A", "1A,1D" };
        customersOrder[12] = new string[] { "1A,1M,1D", "1M,2S", "1D", "1A,1S", "1M,1S", "1A", "2D", "1A,1S", "1M,1A", "1D", "1D,1S", "1A", "2D", "2M", "1A,1S", "1M", "1D,2S", "1A", "1M,1S" };
        customersOrder[13] = new string[] { "1M,1A,1S", "2S", "1A", "1D", "1S", "2M", "2A", "2S", "1S", "1M,1D", "1D", "1S", "2M", "1D", "2S", "1A,1M,1D", "1A", "1M,1A", "1D", "1A", "1S,1A", "2S", "1D,1S" };
        customersOrder[14] = new string[] { "1A,1D", "2M,1S", "1A,1D", "1A,1D,1S", "1M", "1M,1D,1S", "1A,1D", "1M,1D", "1D", "2S,1A", "2D,1M", "1M,1S", "1D,1S", "1A,1M, 1D", "1A", "2S", "1M,1D" };
        customersOrder[15] = new string[] { "1A,1D,1S", "2M", "1D,1A,1S", "1A,1D", "1M,1A,1D", "1M,1D,1S", "1A,1D", "1S,1D", "1M,1D,1S", "1A,1S", "1M,1D", "1A", "1M,2S", "1A,1D", "1A,1M,1S", "1S,1D", "1M,1D,1S", "1A,1D,1S", "1M,1S", "2D", "1M,1S", "1M,1D,1S", "1A,1S", "2S", "1M,1D" };
        customersOrder[16] = new string[] { "1A,1M,1D", "1A,1M,1S", "2A,1S", "1M,2S", "2M,1A", "1A,1M", "1A,2S", "2D,1M", "1M,1D,1S", "1D,2A", "1D,2S", "1M,1A,1S", "2D,1A", "1M,1S,1D", "1A,2M", "2M,1D", "1D,2S", "1A,1S,1D", "1M,2S" };
        customersOrder[17] = new string[] { "1A,1D", "3S", "1D,2M", "1A,1D", "1M,1A,1S", "1M,1D,1S", "1A,1D,1S", "2S,1D", "2D", "2M", "1S,2A", "1M,1A", "1A,1D", "1A,1S", "1M,1D", "1M,1D,1S", "1A,1D,1S", "1S,1M", "1A,1M", "1M,1S", "2M,1D,1S", "1D,2S", "1S,1A", "1M,1D" };
        customersOrder[18] = new string[] { "1M,1D,1S", "2A,1S", "1D,1M,1S", "2D", "2S,1M", "2M,1A", "1A,1M", "2S,1D", "2D", "1M,1A,1S", "1M,1S", "1S,1M", "2A,1S", "1D,1S,1M", "2M,1A", "2D", "2M", "1D,1S,1M", "2A", "2S", "2D", "1D,1S,1M" };
        customersOrder[19] = new string[] { "2A,1M", "3S", "1D,1M", "1A,1S,1M", "1M,1A,1D", "2D,1S", "1M,1D,1A", "1M,2S", "1D", "1M,1A,1D", "1A,2S", "1M,1D", "1M,1S,1A", "1M,1S", "2A,1D", "1A,1M", "1M,1D", "1D,2S", "1A,1M", "1M,1S", "1A,1M", "1M,1S", "1M,1D,1S", "1D,1S", "2S", "1M,1D" };

    }

    private void InitPrices() {
        Debug.Log("Loading Item Prices");

        // Indices 4 to 6 are priced 0, so serving those items adds nothing through this table.
        pricePerItem[0] = 8;
        pricePerItem[1] = 6;
        pricePerItem[2] = 8;
        pricePerItem[3] = 6;
        pricePerItem[4] = 0;
        pricePerItem[5] = 0;
        pricePerItem[6] = 0;
        pricePerItem[7] = 5;
        pricePerItem[8] = 5;

    }

    private void InitTimePerLevelPlist(){
        TimePerLevelPlist[0] = 120f;

        // The loop starts at 1 so that level 1 keeps its shorter 120 seconds.
        for (int i = 1; i < totalLevels; i++) {
            TimePerLevelPlist[i] = 140f;
        }
    }

    /// <summary>
    /// A saved TargetTime entry for a level replaces the 120-second default. Every level then gets
    /// 3 extra seconds on top. For example, with no saved value the result is 120 + 3 = 123, and a
    /// saved 90 gives 93. SharedPreferences.TargetTime needs at least totalLevels keys.
    /// </summary>
    private void InitTimePerLevel() {
        TimePerLevel[0] = PlayerPrefs.GetFloat(SharedPreferences.TargetTime[0], 120f) + 3f;
        TimePerLevel[1] = PlayerPrefs.GetFloat(SharedPreferences.TargetTime[1], 120f) + 3f;
        TimePerLevel[2] = PlayerPrefs.GetFloat(SharedPreferences.TargetTime[2], 120f) + 3f;
        TimePerLevel[3] = PlayerPrefs.GetFloat(SharedPreferences.TargetTime[3], 120f) + 3f;
        TimePerLevel[4] = PlayerPrefs.GetFloat(SharedPreferences.TargetTime[4], 120f) + 3f;
        TimePerLevel[5] = PlayerPrefs.GetFloat(SharedPreferences.TargetTime[5], 120f) + 3f;
        TimePerLevel[6] = PlayerPrefs.GetFloat(SharedPreferences.TargetTime[6], 120f) + 3f;
        TimePerLevel[7] = PlayerPrefs.GetFloat(SharedPreferences.TargetTime[7], 120f) + 3f;
        TimePerLevel[8] = PlayerPrefs.GetFloat(SharedPreferences.TargetTime[8], 120f) + 3f;
        TimePerLevel[9] = PlayerPrefs.GetFloat(SharedPreferences.TargetTime[9], 120f) + 3f;      // level 10 time
        TimePerLevel[10] = PlayerPrefs.GetFloat(SharedPreferences.TargetTime[10], 120f) + 3f;
        TimePerLevel[11] = PlayerPrefs.GetFloat(SharedPreferences.TargetTime[11], 120f) + 3f;
        TimePerLevel[12] = PlayerPrefs.GetFloat(SharedPreferences.TargetTime[12], 120f) + 3f;
        TimePerLevel[13] = PlayerPrefs.GetFloat(SharedPreferences.TargetTime[13], 120f) + 3f;
        TimePerLevel[14] = PlayerPrefs.GetFloat(SharedPreferences.TargetTime[14], 120f) + 3f;
        TimePerLevel[15] = PlayerPrefs.GetFloat(SharedPreferences.TargetTime[15], 120f) + 3f;
        TimePerLevel[16] = PlayerPrefs.GetFloat(SharedPreferences.TargetTime[16], 120f) + 3f;
        TimePerLevel[17] = PlayerPrefs.GetFloat(SharedPreferences.TargetTime[17], 120f) + 3f;
        TimePerLevel[18] = PlayerPrefs.GetFloat(SharedPreferences.TargetTime[18], 120f) + 3f;
        TimePerLevel[19] = PlayerPrefs.GetFloat(SharedPreferences.TargetTime[19], 120f) + 3f;     // level 20 time
    }

    private void InitTimePerLevelAfterUpdate() {
        // This uses whatever TimePerLevel holds at that moment, including any PlayerPrefs override
        // plus the 3-second bonus.
        for (int i = 0; i < totalLevels; i++)
        {
            TimePerLevelWith30Update[i] = TimePerLevel[i] + 30;
        }
    }

    /// <summary>
    /// A saved TargetScore entry for a level and target replaces the default written here. These
    /// defaults differ from levelMissionsRequirementPlist. For example, level 3 defaults to
    /// 100/110/140 here and 120/145/170 there. SharedPreferences.TargetScore must cover 20 levels
    /// by 3 targets.
    /// </summary>
    private void InitLevelMissionsRequirement() {
        levelMissionsRequirement[0, 0] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[0, 0], 80);  // level 1 score
        levelMissionsRequirement[0, 1] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[0, 1], 90);  // level 1 score
        levelMissionsRequirement[0, 2] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[0, 2], 100); // level 1 score

        levelMissionsRequirement[1, 0] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[1, 0], 90);   // level 2 score
        levelMissionsRequirement[1, 1] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[1, 1], 100);  // level 2 score
        levelMissionsRequirement[1, 2] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[1, 2], 110);  // level 2 score

        levelMissionsRequirement[2, 0] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[2, 0], 100);  // level 3 score
        levelMissionsRequirement[2, 1] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[2, 1], 110);  // level 3 score
        levelMissionsRequirement[2, 2] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[2, 2], 140);  // level 3 score

        levelMissionsRequirement[3, 0] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[3, 0], 120);  // level 4 score
        levelMissionsRequirement[3, 1] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[3, 1], 130);  // level 4 score
        levelMissionsRequirement[3, 2] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[3, 2], 150);  // level 4 score

        levelMissionsRequirement[4, 0] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[4, 0], 140);  // level 5 score
        levelMissionsRequirement[4, 1] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[4, 1], 150);  // level 5 score
        levelMissionsRequirement[4, 2] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[4, 2], 165);  // level 5 score

        levelMissionsRequirement[5, 0] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[5, 0], 180);  // level 6 score
        levelMissionsRequirement[5, 1] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[5, 1], 200);  // level 6 score
        levelMissionsRequirement[5, 2] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[5, 2], 220);  // level 6 score

        levelMissionsRequirement[6, 0] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[6, 0], 240);  // level 7 score
        levelMissionsRequirement[6, 1] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[6, 1], 255);  // level 7 score
        levelMissionsRequirement[6, 2] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[6, 2], 265);  // level 7 score

        levelMissionsRequirement[7, 0] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[7, 0], 250);  // level 8 score
        levelMissionsRequirement[7, 1] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[7, 1], 265);  // level 8 score
        levelMissionsRequirement[7, 2] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[7, 2], 280);  // level 8 score

        levelMissionsRequirement[8, 0] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[8, 0], 300);  // level 9 score
        levelMissionsRequirement[8, 1] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[8, 1], 330);  // level 9 score
        levelMissionsRequirement[8, 2] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[8, 2], 350);  // level 9 score

        levelMissionsRequirement[9, 0] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[9, 0], 350);  // level 10 score
        levelMissionsRequirement[9, 1] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[9, 1], 390);  // level 10 score
        levelMissionsRequirement[9, 2] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[9, 2], 420);  // level 10 score

        levelMissionsRequirement[10, 0] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[10, 0], 310); // level 11 score
        levelMissionsRequirement[10, 1] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[10, 1], 330); // level 11 score
        levelMissionsRequirement[10, 2] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[10, 2], 350); // level 11 score

        levelMissionsRequirement[11, 0] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[11, 0], 280);  // level 12 score
        levelMissionsRequirement[11, 1] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[11, 1], 295);  // level 12 score
        levelMissionsRequirement[11, 2] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[11, 2], 320);  // level 12 score

        levelMissionsRequirement[12, 0] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[12, 0], 300);  // level 13 score
        levelMissionsRequirement[12, 1] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[12, 1], 330);  // level 13 score
        levelMissionsRequirement[12, 2] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[12, 2], 355);  // level 13 score

        levelMissionsRequirement[13, 0] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[13, 0], 350);  // level 14 score
        levelMissionsRequirement[13, 1] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[13, 1], 400);  // level 14 score
        levelMissionsRequirement[13, 2] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[13, 2], 450);  // level 14 score

        levelMissionsRequirement[14, 0] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[14, 0]   , 320);  // level 15 score
        levelMissionsRequirement[14, 1] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[14, 1]   , 360);  // level 15 score
        levelMissionsRequirement[14, 2] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[14, 2]   , 400);  // level 15 score

        levelMissionsRequirement[15, 0] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[15, 0]   , 400);  // level 16 score
        levelMissionsRequirement[15, 1] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[15, 1]   , 430);  // level 16 score
        levelMissionsRequirement[15, 2] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[15, 2]   , 470);  // level 16 score

        levelMissionsRequirement[16, 0] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[16, 0]   , 420);  // level 17 score
        levelMissionsRequirement[16, 1] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[16, 1]   , 440);  // level 17 score
        levelMissionsRequirement[16, 2] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[16, 2]   , 480);  // level 17 score

        levelMissionsRequirement[17, 0] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[17, 0]   , 420);  // level 18 score
        levelMissionsRequirement[17, 1] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[17, 1]   , 460);  // level 18 score
        levelMissionsRequirement[17, 2] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[17, 2]   , 490);  // level 18 score

        levelMissionsRequirement[18, 0] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[18, 0]   , 430);  // level 19 score
        levelMissionsRequirement[18, 1] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[18, 1]   , 450);  // level 19 score
        levelMissionsRequirement[18, 2] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[18, 2]   , 490);  // level 19 score

        levelMissionsRequirement[19, 0] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[19, 0]   , 460);  // level 20 score
        levelMissionsRequirement[19, 1] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[19, 1]   , 490);  // level 20 score
        levelMissionsRequirement[19, 2] = PlayerPrefs.GetInt(SharedPreferences.TargetScore[19, 2]   , 520);  // level 20 score
    }

}
