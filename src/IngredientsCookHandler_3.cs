/*
 * Runs one dish's cook-then-burn cycle and drives its green and red UI bars. Each enable resets
 * the state, finds the bars for the stove and dish IDs stored in PlayerPrefs, disables
 * PlateHandler_3 and starts a counter that rises by one each second. Update compares that counter
 * with cookingTime and with cookingTime plus burningTime. At the first threshold it swaps the
 * first child for a cooked prefab and re-enables PlateHandler_3. At the second it darkens the dish
 * and counts a burn, unless the plate is being dragged or is out of the oven. The bars fill per
 * frame from Time.deltaTime and pause while the bake tutorial is active, but the second counter
 * keeps running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IngredientsCookHandler_3 : MonoBehaviour
{
    /// <summary>
    /// Seconds of ticks until the dish counts as cooked; Start cuts it to 70% when the matching
    /// special upgrade is owned, e.g. 13 becomes 9.1.
    /// </summary>
    public float cookingTime = 13;
    /// <summary>
    /// Extra seconds after cooking before a burn, so with the defaults the dish burns when the
    /// counter reaches 20 (13 + 7), or 16.1 with the upgrade.
    /// </summary>
    public float burningTime = 7;
    public bool isDishBurned;

    /// <summary>
    /// Whole seconds since the last enable, advanced only by RunTimer; a fractional cookingTime
    /// such as 9.1 is passed at the tick that reaches 10.
    /// </summary>
    float currentTimer;
    /// <summary>
    /// Set once the cooked branch has run; it stops that branch from repeating and lets Update
    /// start the red bar.
    /// </summary>
    bool isDishCooked;

    private GameObject tutorialManager;




    /// <summary>
    /// Found again on each enable by InitiallizeBarImages; they stay null until a matching dish and
    /// stove are seen.
    /// </summary>
    Image GreenImage;
    Image RedImage;

    GameObject GreenOutline;
    GameObject RedOutline;

    /// <summary>
    /// One-shot flags, so each bar is hidden only once when it fills; both are reset on every
    /// enable.
    /// </summary>
    bool GreenCompleted = false;

    bool RedCompleted = false;
    // Start is called before the first frame update
    void Start()
    {
        GameObject child = transform.GetChild(0).gameObject;
        string childName = child.name;

        // Children created by MainIngredientsHandler_3 for dishes 3 and 4 are named "M" or "A".
        // That letter picks column 0 or 1 of the selected restaurant's special upgrade keys, and a
        // stored 1 means the upgrade is owned.
        if (childName.Contains("M") && PlayerPrefs.GetInt(SharedPreferences.specialUpgrades[MapController.selectedRestaurant, 0], 0) == 1)
        {
            cookingTime *= 0.7f;
        }
        else if (childName.Contains("A") && PlayerPrefs.GetInt(SharedPreferences.specialUpgrades[MapController.selectedRestaurant, 1], 0) == 1)
        {
            cookingTime *= 0.7f;
        }

        // Start runs only once per component, so the 0.7 cut is applied once and kept across later
        // enables, while these resets only repeat what OnEnable already did.
        currentTimer = 0;
        isDishCooked = false;
        isDishBurned = false;

        // The manager found here is used without a null check in Update and in both bar timers, so
        // the scene needs an object with this tag.
        tutorialManager = GameObject.FindGameObjectWithTag("tutorialManager");
    }

    private void OnEnable()
    {
        // Done first so the bars match the IDs stored just before this component was enabled.
        InitiallizeBarImages();

        // PlateHandler_3 stays off while the dish cooks; the cooked branch of Update turns it back
        // on.
        GetComponent<PlateHandler_3>().enabled = false;
        currentTimer = 0;
        isDishCooked = false;
        isDishBurned = false;

        // Each enable starts a fresh tick chain from zero; StopRunTimerCoRoutine ends it.
        StartCoroutine(RunTimer());

        Debug.Log("plate handler disabled");
        // The first and last characters of the object's name pick a PlayerPrefs flag. It is set to
        // "true" here and back to "false" when the dish is cooked. For example, a name starting
        // with "2" and ending with "3" uses A3S, and a name matching no pair touches no flag.
        if(gameObject.name.StartsWith("1") && gameObject.name.EndsWith("1")){
            PlayerPrefs.SetString("MD1S", "true");
        }else if(gameObject.name.StartsWith("1") && gameObject.name.EndsWith("2")){
            PlayerPrefs.SetString("MD2S", "true");
        }else if(gameObject.name.StartsWith("1") && gameObject.name.EndsWith("3")){
            PlayerPrefs.SetString("MD3S", "true");
        }else if(gameObject.name.StartsWith("2") && gameObject.name.EndsWith("1")){
            PlayerPrefs.SetString("A1S", "true");
        }else if(gameObject.name.StartsWith("2") && gameObject.name.EndsWith("2")){
            PlayerPrefs.SetString("A2S", "true");
        }else if(gameObject.name.StartsWith("2") && gameObject.name.EndsWith("3")){
            PlayerPrefs.SetString("A3S", "true");
        }
    }

    /// <summary>
    /// Each run waits one second, adds 1 and then starts the next run, so the counter climbs in
    /// whole steps until the coroutines are stopped.
    /// </summary>
    IEnumerator RunTimer()
    {
        yield return new WaitForSeconds(1f);
        currentTimer++;
        StartCoroutine(RunTimer());
    }

    // Update is called once per frame
    void Update()
    {
        // Burn is checked before cooked and is skipped while the tutorial is active, the plate is
        // dragged or the meal is out of the oven. isDishBurned makes it fire once per enable. It
        // does not test isDishCooked, but with a positive burningTime its threshold lies above
        // cookingTime, so the cooked branch runs on an earlier frame.
        if (!tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive && currentTimer >= (cookingTime + burningTime) && !isDishBurned && !transform.GetComponent<PlateHandler_3>().plateDragged &&
            !transform.GetComponent<PlateHandler_3>().isMealOutOfOven)
        {
            Debug.Log("dish burned");
            isDishBurned = true;
            // The dish and its first child are both tinted near black.
            transform.GetComponent<Renderer>().material.color = new Color(.1f, .1f, .1f, 1.0f);
            transform.GetChild(0).GetComponent<Renderer>().material.color = new Color(.1f, .1f, .1f, 1.0f);

            // Lifetime burn count, read with a default of 0 and written back incremented.
            int totalBurntDishes = PlayerPrefs.GetInt(SharedPreferences.totalDishesBurnt, 0);
            totalBurntDishes++;

            PlayerPrefs.SetInt(SharedPreferences.totalDishesBurnt, totalBurntDishes);
        }
        else if (currentTimer >= cookingTime && !isDishCooked)
        {
            Debug.Log("dish cooked");

             if(gameObject.name.StartsWith("1") && gameObject.name.EndsWith("1")){
                PlayerPrefs.SetString("MD1S", "false");
            }else if(gameObject.name.StartsWith("1") && gameObject.name.EndsWith("2")){
                PlayerPrefs.SetString("MD2S", "false");
            }else if(gameObject.name.StartsWith("1") && gameObject.name.EndsWith("3")){
                PlayerPrefs.SetString("MD3S", "false");
            }else if(gameObject.name.StartsWith("2") && gameObject.name.EndsWith("1")){
                PlayerPrefs.SetString("A1S", "false");
            }else if(gameObject.name.StartsWith("2") && gameObject.name.EndsWith("2")){
                PlayerPrefs.SetString("A2S", "false");
            }else if(gameObject.name.StartsWith("2") && gameObject.name.EndsWith("3")){
                PlayerPrefs.SetString("A3S", "false");
            }

            // The flag is set before any other step so this branch runs once. PlateHandler_3 is
            // then re-enabled and told the meal is cooked, and the dish is tinted grey.
            isDishCooked = true;
            GetComponent<PlateHandler_3>().enabled = true;
            GetComponent<PlateHandler_3>().isMealCooked = true;
            transform.GetComponent<Renderer>().material.color = new Color(.32f, .32f, .32f, 1.0f);

            /////////////////////// CHANGE THE SAUCE TO COOKED SAUCE /////////////////////// 
            GameObject oldChild = transform.GetChild(0).gameObject;
            string oldChildName = oldChild.name;
            Vector3 savePos = oldChild.transform.position;
            // The raw child is replaced by a cooked prefab loaded from the selected restaurant's
            // Resources folder, keeping the old name so the "M" and "A" checks still match.
            Destroy(oldChild);
            GameObject newChild;
            // "M" selects 3_C; any other name selects 4_C.
            if (oldChildName.Contains("M"))
            {
                newChild = Instantiate(Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Ingredients/3_C"), new Vector3(0f, 0f, 0f), Quaternion.Euler(90f, 180f, 0f)) as GameObject;
            }
            else
            {
                newChild = Instantiate(Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Ingredients/4_C"), new Vector3(0f, 0f, 0f), Quaternion.Euler(90f, 180f, 0f)) as GameObject;
            }
            newChild.name = oldChildName;
            // The parent is set before the saved world position is restored, so the new child
            // takes the old child's spot rather than the origin it was spawned at.
            newChild.transform.parent = transform;
            newChild.transform.position = savePos;
            /////////////////////// CHANGE THE SAUCE TO COOKED SAUCE /////////////////////// 


            if (LevelsController.selectedLevel == 0 || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel)
            {
                // On level 0 or the dressing-unlock level, finishing a dish during the tutorial
                // skips the tutorial ahead five steps and runs the new step.
                if (tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
                {
                    int stepID = tutorialManager.GetComponent<TutorialControllerBake>().stepID;
                    stepID = stepID + 5;
                    tutorialManager.GetComponent<TutorialControllerBake>().stepID = stepID;

                    tutorialManager.GetComponent<TutorialControllerBake>().RunBasicTutorialWithStepID(stepID);
                }
            }
        }

        // While the tutorial runs and the dish is still raw, steps 3 and 13 re-highlight the first
        // or second stove on every frame.
        if (LevelsController.selectedLevel == 0 || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel)
        {
            if (tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive && !isDishCooked)
            {
                int stepID = tutorialManager.GetComponent<TutorialControllerBake>().stepID;
                if (stepID == 3)
                {
                    tutorialManager.GetComponent<TutorialControllerBake>().HighLight1stStove();
                }
                if (stepID == 13)
                {
                    tutorialManager.GetComponent<TutorialControllerBake>().HighLight2ndStove();
                }
            }
            
        }
        // The green bar is called every frame, even after cooking, but once full it only keeps its
        // completed state; the red bar starts only after cooking.
        RunCookingTimer();
        if (isDishCooked)
            RunBurningTimer();

    }
    public void StopRunTimerCoRoutine()
    {
        // Stops the tick chain, zeros the counter and hides whichever bars were found; the null
        // checks skip bars that were never set.
        StopAllCoroutines();
        currentTimer = 0;
        if (RedImage != null)
        {
            RedOutline.SetActive(false);
            RedImage.gameObject.SetActive(false);
        }

        if (GreenImage != null)
        {
            GreenOutline.SetActive(false);
            GreenImage.gameObject.SetActive(false);
        }
    }
    void BurntDish()
    {

    }
    /// <summary>
    /// Uses the stove and dish IDs that PlateHandler_3 stored just before enabling this object;
    /// only dish 3 or 4 with stove 0 to 2 sets the references.
    /// </summary>
    public void InitiallizeBarImages()
    {
        // get stove id from player prefs
        int stoveId = PlayerPrefs.GetInt(SharedPreferences.ActiveStoveID, 0);

        // get dish id from player prefs
        int dishId = PlayerPrefs.GetInt(SharedPreferences.ActiveDishID, 0);
        Debug.LogError("STOVE ID: "+ stoveId);
        Debug.LogError("DISH ID: "+ dishId);
        // assigning reference based on stove number 
        switch (dishId)
        {
            case 3:
                {
                    if (stoveId == 0)
                    {
                        // Stove index 0 to 2 maps to name suffix _1 to _3, so dish 4 on stove 2
                        // uses Green4_3 and Red4_3 under Canvas/Timers; each outline is the
                        // "Outline" child of its bar.
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green3_1").GetComponent<Image>();
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red3_1").GetComponent<Image>();
                        GreenOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green3_1").gameObject.transform.Find("Outline").gameObject;
                        RedOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red3_1").gameObject.transform.Find("Outline").gameObject;


                    }
                    else if (stoveId == 1)
                    {
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green3_2").GetComponent<Image>();
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red3_2").GetComponent<Image>();
                        GreenOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green3_2").gameObject.transform.Find("Outline").gameObject;
                        RedOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red3_2").gameObject.transform.Find("Outline").gameObject;

                    }
                    else if (stoveId == 2)
                    {
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green3_3").GetComponent<Image>();
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red3_3").GetComponent<Image>();
                        GreenOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green3_3").gameObject.transform.Find("Outline").gameObject;
                        RedOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red3_3").gameObject.transform.Find("Outline").gameObject;

                    }
                    
                    // Any other dish or stove value matches nothing and keeps whatever references
                    // were set before.
                    break;
                }
            case 4:
                {
                    if (stoveId == 0)
                    {
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green4_1").GetComponent<Image>();
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red4_1").GetComponent<Image>();
                        GreenOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green4_1").gameObject.transform.Find("Outline").gameObject;
                        RedOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red4_1").gameObject.transform.Find("Outline").gameObject;

                    }
                    else if (stoveId == 1)
                    {
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green4_2").GetComponent<Image>();
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red4_2").GetComponent<Image>();
                        GreenOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green4_2").gameObject.transform.Find("Outline").gameObject;
                        RedOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red4_2").gameObject.transform.Find("Outline").gameObject;


                    }
                    else if (stoveId == 2)
                    {
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green4_3").GetComponent<Image>();
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red4_3").GetComponent<Image>();
                        GreenOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green4_3").gameObject.transform.Find("Outline").gameObject;
                        RedOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red4_3").gameObject.transform.Find("Outline").gameObject;

                    }
                    break;
                }
        }

        // set visibility on 
        RedImage.gameObject.SetActive(true);
        GreenImage.gameObject.SetActive(true);

        // initialize fillAmounts to be 0, such that timer will begin from there
        GreenImage.fillAmount = 0;
        RedImage.fillAmount = 0;

     

        // Clearing these lets each bar hide itself again when the new cycle fills it.
        GreenCompleted = false;
        RedCompleted = false;

    }

    public void RunCookingTimer()
    {
        // Returning during the tutorial freezes the bar while the one-second counter keeps going.
        if (tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive) return;
        if (GreenImage.fillAmount < 1)
        {

            GreenOutline.SetActive(true);
            // Each frame adds Time.deltaTime / cookingTime, so the bar fills in about cookingTime
            // real seconds; at 60 fps and 13 seconds that is about 0.0013 per frame. The cooked
            // state follows whole-second ticks, so bar and state can differ by under a second.
            GreenImage.fillAmount += (1 / cookingTime) * Time.deltaTime;
        }

        // Image.fillAmount is clamped to the range 0 to 1, so repeated additions end exactly at 1
        // and this test is reached; the bar and its outline are then hidden once.
        if (GreenImage.fillAmount == 1 && !GreenCompleted)
        {
            GreenCompleted = true;

            GreenOutline.SetActive(false);
            GreenImage.gameObject.SetActive(false);

        }
    }

    public void RunBurningTimer()
    {
        if (tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive) return;

        if (RedImage.fillAmount < 1)
        {
            RedOutline.SetActive(true);
            // Same scheme over burningTime, e.g. 7 seconds adds 1/7 per second. It runs only after
            // Update sees the dish cooked, so it spans the gap between cooked and burned.
            RedImage.fillAmount += (1 / burningTime) * Time.deltaTime;
        }

        if (RedImage.fillAmount == 1 && !RedCompleted)
        {
            RedCompleted = true;

            RedOutline.SetActive(false);
            RedImage.gameObject.SetActive(false);

        }
    }

    private void OnDestroy()
    {
    }
}
