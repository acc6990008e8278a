/*
 * Runs one persistent Unity IAP listener that registers product ids, starts purchases by id and
 * grants rewards when the store reports them. Awake keeps the first instance across scene loads,
 * Start initializes purchasing once, and OnInitialized stores the controller and extension
 * provider in static fields that IsInitialized, BuyProductID and RestorePurchases check before
 * doing anything. UI code calls BuyItesms with a numeric item, which picks a product id and passes
 * it to BuyProductID; the store then answers asynchronously through ProcessPurchase or
 * OnPurchaseFailed. Rewards are written straight into PlayerPrefs under keys from
 * SharedPreferences, and each delivered purchase is reported to the store as complete.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Holds the first instance to wake; any later copy destroys its own GameObject in Awake, so
    /// this field keeps pointing at the original.
    /// </summary>
    public static Purchaser insatnce;

    /// <summary>
    /// Product ids are registered in InitializePurchasing and compared ordinally in
    /// ProcessPurchase, so case and spelling must match exactly, and a change here must keep the
    /// store's product listing in step.
    /// </summary>
    public static string COINS_1500 = "com.burger.cooking.games.1500coins";
    public static string COINS_5k = "com.burger.cooking.games.5000coins";
    public static string COINS_20k = "com.burger.cooking.games.20000coins";
    public static string GEMS_50 = "com.burger.cooking.games.20gems";
    public static string GEMS_300 = "com.burger.cooking.games.50gems";
    public static string GEMS_1500 = "com.burger.cooking.games.300gems";
    public static string COMBO_1 = "com.burger.cooking.games.combodeal1";
    public static string COMBO_2 = "com.burger.cooking.games.combodeal2";
    public static string COMBO_3 = "com.burger.cooking.games.combodeal3";
    public static string LEVEL2 = "com.burger.cooking.games.level2";
    public static string LEVEL3 = "com.burger.cooking.games.level3";
    public static string LEVEL4 = "com.burger.cooking.games.level4";
    public static string LEVEL5 = "com.burger.cooking.games.level5";
    public static string UNLOCK_ALL_WORLDS = "com.burger.cooking.games.unlockallworld";
    public static string GET_MORE_TIME = "com.burger.cooking.games.getmoretime";
    public static string GET_UNLIMITED_LIFES = "com.burger.cooking.games.getunlimitedlifes";
    public static string GET_UNLIMITED_TIME = "com.burger.cooking.games.getunlimitedtime";
    public static string UPDATE_LIFE = "com.burger.cooking.games.updatelife";

    public static string SpecialOffer = "com.burger.cooking.games.specialoffer";
    public static string NO_ADDS = "com.burger.cooking.games.noads";

    /// <summary>
    /// Static, so they outlive any one instance; both stay null until OnInitialized runs, and that
    /// null test is all IsInitialized does.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    private static Action<bool> dm;

    /// <summary>
    /// Makes the first instance persist across scene loads and destroys any duplicate, so a scene
    /// that carries its own copy keeps using the original listener and its rewards logic.
    /// </summary>
    private void Awake()
    {
        if (insatnce == null)
        {
            insatnce = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }


    }
    // Use this for initialization
    void Start()
    {
        // The controller is static, so once initialization has succeeded a later instance skips
        // this; until OnInitialized arrives it is still null.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Registers each product id with its type and starts asynchronous initialization; the result
    /// comes later through OnInitialized or OnInitializeFailed, so a purchase requested right after
    /// this call still sees IsInitialized as false and only logs.
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Coin and gem packs are consumable, so the store lets them be bought again and again, and
        // ProcessPurchase adds the amount on every delivery.
        builder.AddProduct(COINS_1500, ProductType.Consumable);
        builder.AddProduct(COINS_5k, ProductType.Consumable);
        builder.AddProduct(COINS_20k, ProductType.Consumable);
        builder.AddProduct(GEMS_50, ProductType.Consumable);
        builder.AddProduct(GEMS_300, ProductType.Consumable);
        builder.AddProduct(GEMS_1500, ProductType.Consumable);
        // The remaining products are non-consumable, so the store treats each as owned once, and a
        // restore on Apple platforms can deliver them again through ProcessPurchase.
        builder.AddProduct(COMBO_1, ProductType.NonConsumable);
        builder.AddProduct(COMBO_2, ProductType.NonConsumable);
        builder.AddProduct(COMBO_3, ProductType.NonConsumable);
        builder.AddProduct(SpecialOffer, ProductType.NonConsumable);

        builder.AddProduct(NO_ADDS, ProductType.NonConsumable);
        builder.AddProduct(LEVEL2, ProductType.NonConsumable);
        builder.AddProduct(LEVEL3, ProductType.NonConsumable);
        builder.AddProduct(LEVEL4, ProductType.NonConsumable);
        builder.AddProduct(LEVEL5, ProductType.NonConsumable);
        builder.AddProduct(UNLOCK_ALL_WORLDS, ProductType.NonConsumable);

        builder.AddProduct(GET_MORE_TIME, ProductType.NonConsumable);
        builder.AddProduct(GET_UNLIMITED_TIME, ProductType.NonConsumable);
        builder.AddProduct(UPDATE_LIFE, ProductType.NonConsumable);
        builder.AddProduct(GET_UNLIMITED_LIFES, ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Both references are assigned together in OnInitialized, so either being null means
    /// initialization has not finished yet or has failed.
    /// </summary>
    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Looks the id up among the configured products and starts a purchase only when the store
    /// reports it available; on a missing product or before initialization it just logs, and
    /// OnPurchaseFailed is not called, so the caller gets no signal either way.
    /// </summary>
    public void BuyProductID(string productId)
    {
        Debug.LogError("ProductID" + productId);
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.LogError(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.LogError("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.LogError("BuyProductID FAIL. Not initialized.");
        }
    }

    /// <summary>
    /// Works only on iPhone, macOS player and macOS editor; on any other platform it logs and
    /// returns without touching preferences.
    /// </summary>
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.LogError("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer||Application.platform==RuntimePlatform.OSXEditor)
        {
            // ... begin restoring purchases
            Debug.LogError("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.LogError("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                return;
            });
            // Runs as soon as RestoreTransactions returns rather than inside its callback, so the
            // reset does not wait for the store's answer; owned products the store replays reach
            // ProcessPurchase and set their flags again.
            RestorePrefsValues();
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.LogError("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// Called by Unity IAP after Initialize succeeds; from this point IsInitialized returns true
    /// and purchases can start.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.LogError("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }
    /// <summary>
    /// Leaves both references null and nothing in this class retries on its own, so later
    /// BuyProductID and RestorePurchases calls only log that purchasing is not initialized.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.LogError("OnInitializeFailed InitializationFailureReason:" + error);
    }
    /// <summary>
    /// Compares the purchased id against each constant in turn and applies the first match's
    /// reward; an unknown id only logs. Whatever matched, it reports to FacebookManager and returns
    /// Complete, which tells the store this transaction is finished so it will not be delivered
    /// again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (string.Equals(args.purchasedProduct.definition.id, COINS_1500, StringComparison.Ordinal))
        {
            Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // Adds to the stored coin total, for example 300 coins already saved become 1800.
            AddCoins(1500);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, COINS_5k, StringComparison.Ordinal))
        {
            Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
             AddCoins(5000);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, COINS_20k, StringComparison.Ordinal))
        {
            Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            AddCoins(20000);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, GEMS_50, StringComparison.Ordinal))
        {
            Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            AddGems(50);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, GEMS_300, StringComparison.Ordinal))
        {
            Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            AddGems(300);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, GEMS_1500, StringComparison.Ordinal))
        {
            Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            AddGems(1500);
        }

        else if (String.Equals(args.purchasedProduct.definition.id, COMBO_1, StringComparison.Ordinal))
        {
            Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Combo packs add coins and gems and set both the remove-ads flag and their own
            // purchased flag; each time this branch runs, including a restore replay, the currency
            // is added again.
            AddCoins(50000);
            AddGems(1000);
            PlayerPrefs.SetString(SharedPreferences.removeAds, "true");
            PlayerPrefs.SetString(SharedPreferences.Combo_1_Purchased, "true");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, COMBO_2, StringComparison.Ordinal))
        {
            Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            AddCoins(100000);
            AddGems(2500);
            PlayerPrefs.SetString(SharedPreferences.removeAds, "true");
            PlayerPrefs.SetString(SharedPreferences.Combo_2_Purchased, "true");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, COMBO_3, StringComparison.Ordinal))
        {
            Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            AddCoins(200000);
            AddGems(5000);
            PlayerPrefs.SetString(SharedPreferences.removeAds, "true");
            PlayerPrefs.SetString(SharedPreferences.Combo_3_Purchased, "true");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, SpecialOffer, StringComparison.Ordinal))
        {
            Debug.LogError("!!**--HERE IN SPECIAL OFFER--**!!");
            Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Grants 10000 coins and 100 gems, marks the offer as bought and removes ads in one
            // delivery.
            AddCoins(10000);
            AddGems(100);
            PlayerPrefs.SetString(SharedPreferences.isSpecialOfferPurchased, "true");
            PlayerPrefs.SetString(SharedPreferences.removeAds, "true");
        }
        else if (string.Equals(args.purchasedProduct.definition.id, NO_ADDS, StringComparison.Ordinal))
        {
            Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetString(SharedPreferences.removeAds, "true");
            // The 2000-coin bonus is paid only when the fromAdsPopup preference reads "true" at
            // delivery time; resetting it to "false" means a later no-ads delivery pays no bonus
            // unless the flag is set again.
            if (PlayerPrefs.GetString("fromAdsPopup") == "true")
            {
                Debug.LogError("NoAds Popup Purchased Successfully.");
                PlayerPrefs.SetString("fromAdsPopup", "false");
                AddCoins(2000);
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, LEVEL2, StringComparison.Ordinal))
        {
            Debug.LogError("*!*!**RES 1 PURCHASED Successfully**!*!*");
            Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Level products set a single restaurant flag to "yes" rather than "true": LEVEL2 sets
            // restaurant 3, LEVEL3 restaurant 4, LEVEL4 restaurant 1 and LEVEL5 restaurant 2, so
            // code reading these keys must compare against "yes".
            PlayerPrefs.SetString(SharedPreferences.isRestaurant3Unlocked, "yes");
        }
        else if (string.Equals(args.purchasedProduct.definition.id, LEVEL3, StringComparison.Ordinal))
        {
            Debug.LogError("*!*!**RES 2 PURCHASED Successfully**!*!*");
            Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetString(SharedPreferences.isRestaurant4Unlocked, "yes");
        }
        else if (string.Equals(args.purchasedProduct.definition.id, LEVEL4, StringComparison.Ordinal))
        {
            Debug.LogError("*!*!**RES 3 PURCHASED Successfully**!*!*");
            Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetString(SharedPreferences.isRestaurant1Unlocked, "yes");
        }
        else if (string.Equals(args.purchasedProduct.definition.id, LEVEL5, StringComparison.Ordinal))
        {
            Debug.LogError("*!*!**RES 4 PURCHASED Successfully**!*!*");
            Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetString(SharedPreferences.isRestaurant2Unlocked, "yes");
        }
        else if (string.Equals(args.purchasedProduct.definition.id, UNLOCK_ALL_WORLDS, StringComparison.Ordinal))
        {
            Debug.LogError("!!**--HERE IN ALL WORLD--**!!");
            Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Sets all four restaurant flags and the all-unlocked flag to "yes", and removes ads
            // with "true", so this product covers every single level product at once.
            PlayerPrefs.SetString(SharedPreferences.isRestaurant1Unlocked, "yes");
            PlayerPrefs.SetString(SharedPreferences.isRestaurant4Unlocked, "yes");
            PlayerPrefs.SetString(SharedPreferences.isRestaurant3Unlocked, "yes");
            PlayerPrefs.SetString(SharedPreferences.isRestaurant2Unlocked, "yes");
            PlayerPrefs.SetString(SharedPreferences.removeAds, "true");
            PlayerPrefs.SetString(SharedPreferences.isAllRestaurantsUnlocked, "yes");

        }
        else if (string.Equals(args.purchasedProduct.definition.id, GET_MORE_TIME, StringComparison.Ordinal))
        {
            Debug.LogError("TIME 30 is PURCHASED......");
            Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Only records the flag; how much time it grants is decided wherever isTime30Purchased
            // is read.
            PlayerPrefs.SetString(SharedPreferences.isTime30Purchased, "true");
        }
        else if (string.Equals(args.purchasedProduct.definition.id, GET_UNLIMITED_TIME, StringComparison.Ordinal))
        {
            Debug.LogError("UNLIMITED TIME is PURCHASED......");
            Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetString(SharedPreferences.isUnlimitedTimePurchased, "true");
        }
        else if (string.Equals(args.purchasedProduct.definition.id, UPDATE_LIFE, StringComparison.Ordinal))
        {
            Debug.LogError("LIFE 05 is PURCHASED......");
            Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetString(SharedPreferences.isFiveLifePurchased, "true");
            // Both life products set the maximum life count to 5 and then give 5 lives through
            // InitScript.Instance, which therefore has to be set whenever the store delivers one
            // of them.
            PlayerPrefs.SetInt(SharedPreferences.NoOfMaximumLife, 5);
            InitScript.Instance.AddLife(5);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, GET_UNLIMITED_LIFES, StringComparison.Ordinal))
        {
            Debug.LogError("UNLIMITED LIFE is PURCHASED......");
            Debug.LogError(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            PlayerPrefs.SetString(SharedPreferences.isUnlimitedLifePurchased, "true");
            PlayerPrefs.SetInt(SharedPreferences.NoOfMaximumLife, 5);
            InitScript.Instance.AddLife(5);
        }
        else{
            // Unknown ids end up here and are still reported and completed below.
            Debug.LogError("Some Thing is Purchased !");
        }


        // Runs for every delivered id, matched or not, before the result is returned.
        FacebookManager.Instance.FBAnalyticsIAP("IAP", "IAP Done");

        return PurchaseProcessingResult.Complete;
    }
    /// <summary>
    /// Logs the store-specific id rather than the general one used elsewhere; no preference
    /// changes, so nothing is granted or reset.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.LogError(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// Maps the numeric item from the UI to a product: 1–3 coin packs, 4–6 gem packs, 7–9 combos,
    /// 10 no ads, 11 special offer, 12–15 level packs, 16 all worlds, 17–20 time and life products.
    /// It returns early with no network; a number outside 1–20 still sets the flag below and then
    /// does nothing.
    /// </summary>
    public void BuyItesms(int itemId)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return;
        // Written before the purchase starts, so it reads "true" even if the purchase later fails,
        // is cancelled or the id was outside the switch.
        PlayerPrefs.SetString(SharedPreferences.InappIsPurchases, "true");
        switch (itemId)
        {
            case 1:
                BuyCoins1500Pack();
                break;
            case 2:
                BuyCoins5kPack();
                break;
            case 3:
                BuyCoins20kPack();
                break;
            case 4:
                BuyGems50Pack();
                break;
            case 5:
                BuyGems300Pack();
                break;
            case 6:
                BuyGems1500Pack();
                break;
            case 7:
                BuyComboPack1();
                break;
            case 8:
                BuyComboPack2();
                break;
            case 9:
                BuyComboPack3();
                break;
            case 10:
                BuyNoAdsPack();
                break;
            case 11:
                BuySpecialOfferPack();
                break;
            case 12:
                BuyLevel2Pack();
                break;
            case 13:
                BuyLevel3Pack();
                break;
            case 14:
                BuyLevel4Pack();
                break;
            case 15:
                BuyLevel5Pack();
                break;
            case 16:
                BuyUnlockAllLevelsPack();
                break;
            case 17:
                BuyMoreTimePack();
                break;
            case 18:
                BuyUnlimitedTimePack();
                break;
            case 19:
                BuyUpdateLifePack();
                break;
            case 20:
                BuyUnlimitedLifePack();
                break;
        }
    }

    /// <summary>
    /// Each Buy...Pack wrapper forwards one constant to BuyProductID; the four public time and life
    /// wrappers can be called directly, which skips the network check and flag set in BuyItesms.
    /// </summary>
    void BuyCoins1500Pack()
    {
        BuyProductID(COINS_1500);
    }

    void BuyCoins20kPack()
    {
        BuyProductID(COINS_20k);
    }

    void BuyCoins5kPack()
    {
        BuyProductID(COINS_5k);

    }

    void BuyGems50Pack()
    {
        BuyProductID(GEMS_50);

    }

    void BuyGems300Pack()
    {
        BuyProductID(GEMS_300);

    }

    void BuyGems1500Pack()
    {
        BuyProductID(GEMS_1500);

    }

    void BuyComboPack1()
    {
        BuyProductID(COMBO_1);

    }

    void BuyComboPack2()
    {
        BuyProductID(COMBO_2);

    }

    void BuyComboPack3()
    {

        BuyProductID(COMBO_3);

    }

    void BuyLevel2Pack()
    {
        BuyProductID(LEVEL2);

    }

    void BuyLevel3Pack()
    {
        BuyProductID(LEVEL3);

    }

    void BuyLevel4Pack()
    {
        BuyProductID(LEVEL4);

    }

    void BuyLevel5Pack()
    {
        BuyProductID(LEVEL5);

    }

    void BuyUnlockAllLevelsPack()
    {
        BuyProductID(UNLOCK_ALL_WORLDS);
    }

    public void BuyMoreTimePack()
    {
        BuyProductID(GET_MORE_TIME);
    }

    public void BuyUnlimitedTimePack()
    {
        BuyProductID(GET_UNLIMITED_TIME);
    }

    public void BuyUpdateLifePack()
    {
        BuyProductID(UPDATE_LIFE);
    }

    public void BuyUnlimitedLifePack()
    {
        BuyProductID(GET_UNLIMITED_LIFES);
    }
    void BuySpecialOfferPack()
    {
        BuyProductID(SpecialOffer);
    }

    void BuyNoAdsPack()
    {
        BuyProductID(NO_ADDS);

    }

    /// <summary>
    /// Reads the saved count, which is 0 when the key does not exist yet, and writes back the sum:
    /// a saved 250 plus 1500 stores 1750.
    /// </summary>
    void AddCoins(int coins)
    {
        PlayerPrefs.SetInt(SharedPreferences.coinsCount, PlayerPrefs.GetInt(SharedPreferences.coinsCount) + coins);
    }
    /// <summary>
    /// Same read-add-write on the diamond count, which gem packs, combos and the special offer
    /// feed.
    /// </summary>
    void AddGems(int gems)
    {
        PlayerPrefs.SetInt(SharedPreferences.diamondsCount, PlayerPrefs.GetInt(SharedPreferences.diamondsCount) + gems);
    }
    /// <summary>
    /// Writes "false" to the ad, combo, offer, time, life and purchase flags and "no" to the
    /// all-restaurants flag, leaving coins, gems, the maximum life count and the single restaurant
    /// flags untouched, then shows the restore popup.
    /// </summary>
    void RestorePrefsValues()
    {
        PlayerPrefs.SetString(SharedPreferences.removeAds, "false");
        PlayerPrefs.SetString(SharedPreferences.Combo_1_Purchased, "false");
        PlayerPrefs.SetString(SharedPreferences.Combo_2_Purchased, "false");
        PlayerPrefs.SetString(SharedPreferences.Combo_3_Purchased, "false");
        PlayerPrefs.SetString(SharedPreferences.isSpecialOfferPurchased, "false");
        PlayerPrefs.SetString(SharedPreferences.isAllRestaurantsUnlocked, "no");
        PlayerPrefs.SetString(SharedPreferences.isTime30Purchased, "false");
        PlayerPrefs.SetString(SharedPreferences.isUnlimitedTimePurchased, "false");
        PlayerPrefs.SetString(SharedPreferences.isFiveLifePurchased, "false");
        PlayerPrefs.SetString(SharedPreferences.isUnlimitedLifePurchased, "false");
        PlayerPrefs.SetString(SharedPreferences.InappIsPurchases, "false");
        // Needs a RestoreSucessPopUp prefab under a Resources folder and a Canvas in the open
        // scene; passing false to SetParent keeps the prefab's local layout instead of its world
        // position.
        GameObject restoreSucessPopUp = Instantiate(Resources.Load<GameObject>("RestoreSucessPopUp"));
        restoreSucessPopUp.transform.SetParent(FindObjectOfType<Canvas>().transform, false);
        // The popup's first Button found in its children gets the reload, so that button must be
        // the one meant to close it.
        restoreSucessPopUp.GetComponentInChildren<Button>().onClick.AddListener(LoadSceneAgain);
    }

    /// <summary>
    /// Loads build scene 1, the same index LoadingScript loads in the background.
    /// </summary>
    void LoadSceneAgain()
    {
        SceneManager.LoadScene(1);
    }

}
