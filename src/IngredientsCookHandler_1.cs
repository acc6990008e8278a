/*
 * Tracks how long this object has been cooking and moves it from raw to cooked to burned. OnEnable
 * picks the green and red UI bars from the ActiveDishID and ActiveStoveID preferences, disables
 * PlateHandler_1 and starts a coroutine that adds one to currentTimer each second. Update compares
 * that whole-second count with cookingTime, then with cookingTime plus burningTime. At the first
 * threshold it swaps the first child for a cooked prefab and re-enables PlateHandler_1; at the
 * second it darkens the dish and counts a burn. The bars fill per frame, apart from currentTimer,
 * and pause while the tutorial is active.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;

public class IngredientsCookHandler_1 : MonoBehaviour
{
    /// <summary>
    /// Seconds from enable until the dish counts as cooked; Start may shorten it by a restaurant
    /// upgrade.
    /// </summary>
    public float cookingTime = 13;
    /// <summary>
    /// Extra seconds after cookingTime before the dish burns; with the defaults the burn comes at
    /// 13 + 5 = 18 seconds.
    /// </summary>
    public float burningTime = 5;
    public bool isDishBurned;
    /// <summary>
    /// Whole seconds since the last enable or stop, advanced only by RunTimer.
    /// </summary>
    private float currentTimer;
    private bool isDishCooked;
    private bool isStartExecuted;
    private GameObject tutorialManager;


    /// <summary>
    /// Looked up on each enable by InitiallizeBarImages; they stay null until a lookup matches.
    /// </summary>
    private Image GreenImage;
    private Image RedImage;
    private GameObject GreenOutline;
    private GameObject RedOutline;


    /// <summary>
    /// Latches so each bar is hidden once when it fills, not again on every later frame.
    /// </summary>
    private bool GreenCompleted;
    private bool RedCompleted;



    CookingWareHandler_1 cw;

    // Use this for initialization
    private void Start()
    {

        cw = new CookingWareHandler_1();

        // The first child's name decides the kind of dish: MainIngredientsHandler_1 names it "M"
        // or "A" when placing it.
        GameObject cookerArea = transform.GetChild(0).gameObject;
        string cookingID = cookerArea.name;

        // Each kind has its own upgrade key per restaurant, and a stored 1 cuts cooking time by
        // 30%, for example 13 to 9.1 seconds. Only one branch runs, so the cuts never stack.
        if (cookingID.Contains("M") && PlayerPrefs.GetInt(SharedPreferences.specialUpgrades[MapController.selectedRestaurant, 0], 0) == 1)
        {
            cookingTime *= 0.7f;
        }
        else if (cookingID.Contains("A") && PlayerPrefs.GetInt(SharedPreferences.specialUpgrades[MapController.selectedRestaurant, 1], 0) == 1)
        {
            cookingTime *= 0.7f;
        }

        currentTimer = 0;
        isDishCooked = false;
        isDishBurned = false;

        // Update and the bar methods use this object without a null check, so the scene needs an
        // object tagged "tutorialManager" that carries TutorialControllerBake.
        tutorialManager = GameObject.FindGameObjectWithTag("tutorialManager");
    }

    private void OnEnable()
    {
        // Reads ActiveDishID and ActiveStoveID from PlayerPrefs. PlateHandler_1 writes both for
        // this plate as it goes into an oven.
        InitiallizeBarImages();

        // PlateHandler_1 stays off while cooking; Update turns it back on at the cooked point.
        GetComponent<PlateHandler_1>().enabled = false;
        // Resetting here lets a re-enabled component time a new dish from zero.
        currentTimer = 0;
        isDishCooked = false;
        isDishBurned = false;

        // Each enable starts a new chain; StopRunTimerCoRoutine is what ends one.
        StartCoroutine(RunTimer());
        Debug.Log("plate handler disabled");

        // The object's name picks one of six status keys, set to "true" while cooking. Update sets
        // the same key to "false" once cooked, and a name matching none of the patterns sets no
        // key.
        if (gameObject.name.StartsWith("1") && gameObject.name.EndsWith("1"))
        {
            PlayerPrefs.SetString("MD1S", "true");
        }
        if (gameObject.name.StartsWith("1") && gameObject.name.EndsWith("2"))
        {
            PlayerPrefs.SetString("MD2S", "true");
        }
        if (gameObject.name.StartsWith("1") && gameObject.name.EndsWith("3"))
        {
            PlayerPrefs.SetString("MD3S", "true");
        }
        if (gameObject.name.StartsWith("2") && gameObject.name.EndsWith("1"))
        {
            PlayerPrefs.SetString("A1S", "true");
        }
        if (gameObject.name.StartsWith("2") && gameObject.name.EndsWith("2"))
        {
            PlayerPrefs.SetString("A2S", "true");
        }
        if (gameObject.name.StartsWith("2") && gameObject.name.EndsWith("3"))
        {
            PlayerPrefs.SetString("A3S", "true");
        }
    }

    /// <summary>
    /// Counts whole seconds: each run waits one second, adds one and starts a fresh run, so
    /// currentTimer steps 0, 1, 2 rather than changing smoothly. After 12.7 real seconds it still
    /// reads 12.
    /// </summary>
    IEnumerator RunTimer()
    {
        yield return new WaitForSeconds(1f);
        currentTimer += 1f;
        StartCoroutine(RunTimer());
    }

    // Update is called once per frame
    private void Update()
    {

        // Burning needs the full cooking plus burning time. It is skipped while the tutorial is
        // active, while the plate is dragged and once the meal is out of the oven. Because this
        // branch is tested first, the cooked branch does not run on a frame where a burn is
        // recorded.
        if (!tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive && currentTimer >= (cookingTime + burningTime) && !isDishBurned && !GetComponent<PlateHandler_1>().plateDragged && !GetComponent<PlateHandler_1>().isMealOutOfOven)
        {
            Debug.Log("dish burned");

            isDishBurned = true;

            // A near-black tint on the plate and its first child marks the burn; isDishBurned
            // keeps it from repeating.
            GetComponent<Renderer>().material.color = new Color(0.1f, 0.1f, 0.1f, 1f);
            transform.GetChild(0).GetComponent<Renderer>().material.color = new Color(0.1f, 0.1f, 0.1f, 1f);

            int totalDishesBurnt;
            // The burn tally is kept across sessions in PlayerPrefs.
            totalDishesBurnt = PlayerPrefs.GetInt(SharedPreferences.totalDishesBurnt, 0);
            totalDishesBurnt++;
            PlayerPrefs.SetInt(SharedPreferences.totalDishesBurnt, totalDishesBurnt);
        }
        else if (currentTimer >= cookingTime && !isDishCooked)
        {
            Debug.Log("dish cooked");

            // Clears the status key that OnEnable set to "true" for this object's name.
            if (gameObject.name.StartsWith("1") && gameObject.name.EndsWith("1"))
            {
                PlayerPrefs.SetString("MD1S", "false");
            }
            if (gameObject.name.StartsWith("1") && gameObject.name.EndsWith("2"))
            {
                PlayerPrefs.SetString("MD2S", "false");
            }
            if (gameObject.name.StartsWith("1") && gameObject.name.EndsWith("3"))
            {
                PlayerPrefs.SetString("MD3S", "false");
            }
            if (gameObject.name.StartsWith("2") && gameObject.name.EndsWith("1"))
            {
                PlayerPrefs.SetString("A1S", "false");
            }
            if (gameObject.name.StartsWith("2") && gameObject.name.EndsWith("2"))
            {
                PlayerPrefs.SetString("A2S", "false");
            }
            if (gameObject.name.StartsWith("2") && gameObject.name.EndsWith("3"))
            {
                PlayerPrefs.SetString("A3S", "false");
            }
            isDishCooked = true;
            // Hands the plate back to PlateHandler_1 and flags the meal as ready for it.
            GetComponent<PlateHandler_1>().enabled = true;
            GetComponent<PlateHandler_1>().isMealCooked = true;

            GetComponent<Renderer>().material.color = new Color(0.32f, 0.32f, 0.32f, 1f);



            // The raw first child is replaced by the cooked prefab. Its name and world position
            // are read before Destroy so the replacement can take them over.
            GameObject cookingAreaGameobject = transform.GetChild(0).gameObject;

            string cookingAreaObjectName = cookingAreaGameobject.name;
            var cookingAreaPosition = cookingAreaGameobject.transform.position;

            Destroy(cookingAreaGameobject);
            GameObject cookedIngredient;


            // A name containing "M" loads the 3_C prefab and any other name loads 4_C, both from
            // the selected restaurant's folder.
            if (cookingAreaObjectName.Contains("M"))
            {
                cookedIngredient = Instantiate(Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant
                                        + "/Ingredients/3_C"),
                                            new Vector3(0, 0, 0),
                                            Quaternion.Euler(90, 180, 0)) as GameObject;
            }
            else
            {
                cookedIngredient = Instantiate(Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant
                                        + "/Ingredients/4_C"),
                                            new Vector3(0, 0, 0),
                                            Quaternion.Euler(90, 180, 0)) as GameObject;
            }
            // Keeping the old name keeps the "M" or "A" marker on the cooked ingredient.
            cookedIngredient.name = cookingAreaObjectName;
            cookedIngredient.transform.parent = this.transform;
            cookedIngredient.transform.position = cookingAreaPosition;
        
            // On the tutorial levels, cooking moves the tutorial five steps on and runs that step;
            // for example step 3 becomes 8.
            if (LevelsController.selectedLevel == 0 || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel)
            {
                if (tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
                {
                    var stepIDInfo = tutorialManager.GetComponent<TutorialControllerBake>().stepID;
                    stepIDInfo = 5 + stepIDInfo;
                    tutorialManager.GetComponent<TutorialControllerBake>().stepID = stepIDInfo;
                    tutorialManager.GetComponent<TutorialControllerBake>().RunBasicTutorialWithStepID(stepIDInfo);
                }
            }
        }



        // While the tutorial waits for cooking, step 3 highlights the first stove and step 13 the
        // second. This repeats every frame until the dish is cooked.
        if (LevelsController.selectedLevel == 0 || (LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel))
        {
            if (tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive && !isDishCooked)
            {
                var stepIDInfo = tutorialManager.GetComponent<TutorialControllerBake>().stepID;


                if (stepIDInfo == 3)
                {

                    tutorialManager.GetComponent<TutorialControllerBake>().HighLight1stStove();
                }

                if (stepIDInfo == 13)
                {

                    tutorialManager.GetComponent<TutorialControllerBake>().HighLight2ndStove();


                }

            }
        }


        // The green bar fills on every frame; the red bar joins only after the cooked point.
        RunCookingTimer();
        if (isDishCooked == true) {
            RunBurningTimer();
        }

    }

    /// <summary>
    /// Ends the RunTimer chain and any other coroutine on this component, so currentTimer stays at
    /// 0 until the next enable. The null checks skip bars that were never looked up.
    /// </summary>
    public void StopRunTimerCoRoutine()
    {
        StopAllCoroutines();
        currentTimer = 0;
        if(RedImage != null)
        {
            RedOutline.SetActive(false);
            RedImage.gameObject.SetActive(false);
        }
        if(GreenImage != null)
        {
            GreenOutline.SetActive(false);
            GreenImage.gameObject.SetActive(false);
        }
    }

    private void BurntDish()
    {
    }

    
    public void InitiallizeBarImages()
    {
        //cook off timer 
        int stoveID = PlayerPrefs.GetInt(SharedPreferences.ActiveStoveID, 0);
        // Both IDs default to 0 when unset. MainIngredientsHandler_1.placeIngredient writes the
        // dish ID as its factory ID and the stove ID as the placement slot index.
        int dishID = PlayerPrefs.GetInt(SharedPreferences.ActiveDishID, 0);
        Debug.LogError("STOVE ID: " + stoveID);
        Debug.LogError("DISH ID: " + dishID);

        // Bars are named by dish and one-based stove: dish 4 on stove 1 uses Green4_2 and Red4_2,
        // each with an Outline child. Dish IDs other than 3 or 4, and stove IDs outside 0 to 2,
        // leave the fields as they were.
        switch (dishID)
        {

            case 3:
                {
                    if (stoveID == 0)
                    {
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green3_1").GetComponent<Image>();
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red3_1").GetComponent<Image>();

                        GreenOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green3_1").gameObject.transform.Find("Outline").gameObject;
                        RedOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red3_1").gameObject.transform.Find("Outline").gameObject;


                    }
                    else if (stoveID == 1)
                    {
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green3_2").GetComponent<Image>();
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red3_2").GetComponent<Image>();

                        GreenOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green3_2").gameObject.transform.Find("Outline").gameObject;
                        RedOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red3_2").gameObject.transform.Find("Outline").gameObject;
                    }
                    else if (stoveID == 2)
                    {
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green3_3").GetComponent<Image>();
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red3_3").GetComponent<Image>();

                        GreenOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green3_3").gameObject.transform.Find("Outline").gameObject;
                        RedOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red3_3").gameObject.transform.Find("Outline").gameObject;
                    }
                }
                break;


            case 4:
                {
                    if (stoveID == 0)
                    {
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green4_1").GetComponent<Image>();
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red4_1").GetComponent<Image>();
                        GreenOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green4_1").gameObject.transform.Find("Outline").gameObject;
                        RedOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red4_1").gameObject.transform.Find("Outline").gameObject;

                    }
                    else if (stoveID == 1)
                    {
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green4_2").GetComponent<Image>();
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red4_2").GetComponent<Image>();
                        GreenOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green4_2").gameObject.transform.Find("Outline").gameObject;
                        RedOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red4_2").gameObject.transform.Find("Outline").gameObject;
                    }
                    else if (stoveID == 2)
                    {
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green4_3").GetComponent<Image>();
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red4_3").GetComponent<Image>();
                        GreenOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green4_3").gameObject.transform.Find("Outline").gameObject;
                        RedOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red4_3").gameObject.transform.Find("Outline").gameObject;
                    }

                }
                break;

        }
        // Both bars start visible and empty; the outlines appear only once a bar starts filling.
        RedImage.gameObject.SetActive(true);
        GreenImage.gameObject.SetActive(true);
        GreenImage.fillAmount = 0;
        RedImage.fillAmount = 0;
        GreenCompleted = RedCompleted = false;

    }

    public void RunCookingTimer() {
        if (!tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
        {
            if (GreenImage.fillAmount < 1)
            {
                GreenOutline.SetActive(true);
                // Adds the share of cookingTime that this frame took, so the bar fills in about
                // cookingTime seconds. With 13 seconds at 60 frames per second, each frame adds
                // about 0.0013.
                GreenImage.fillAmount += (1 / cookingTime) * Time.deltaTime;
            }
            // Image clamps fillAmount at 1, so the exact comparison holds once the bar is full.
            if (GreenImage.fillAmount == 1 && !GreenCompleted)
            {
                GreenCompleted = true;
                GreenOutline.SetActive(false);
                GreenImage.gameObject.SetActive(false);
            }
        }
    }

    public void RunBurningTimer()
    {
        if (!tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
        {
            if (RedImage.fillAmount < 1)
            {
                RedOutline.SetActive(true);
                // Uses the green bar's fill rule over burningTime; with 5 seconds, the red bar
                // fills about five seconds after the cooked point.
                RedImage.fillAmount += (1 / burningTime) * Time.deltaTime;
            }
            if(RedImage.fillAmount == 1 && !RedCompleted)
            {
                RedCompleted = true;
                RedOutline.SetActive(false);
                RedImage.gameObject.SetActive(false);
            }
        }
    }
    

    private void OnDestroy()
    {
    }
}
