/*
 * Cooks one dish placed on a stove: each frame Update advances a timer, marks the dish cooked
 * after cookingTime and burned after cookingTime plus burningTime, and drives a green and then a
 * red fill bar on the UI. Start takes the dish number from the object's name. Through
 * InitiallizeBarImages it picks the bar pair from the ActiveDishID and ActiveStoveID preferences,
 * which MainIngredientsHandler_2 stores just before it instantiates the dish. Dragging and
 * meal-ready state come from the IngredientMover_2 on the same object. A TutorialControllerCook
 * found by tag suspends burning and the bars while its tutorial is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngredientsCookHandler_2 : MonoBehaviour
{
    UnityEngine.SpriteRenderer renderer;
    UnityEngine.Animator anim;
    private int dishID;
    /// <summary>
    /// Seconds until the dish counts as cooked; Start may cut it to 70 percent, e.g. 7 becomes 4.9.
    /// </summary>
    public float cookingTime = 7f; // seconds
    /// <summary>
    /// Extra seconds after cooking before the dish burns, so with the defaults burning happens when
    /// currentTimer reaches 7 + 5 = 12.
    /// </summary>
    public float burningTime = 5f; //seconds
    /// <summary>
    /// Seconds since Start, summed from Time.deltaTime; it keeps counting during the tutorial even
    /// though burning and the bars do not advance.
    /// </summary>
    float currentTimer;
    /// <summary>
    /// Set in Update at the moment of burning; while it stays true the burn branch is skipped, so
    /// the penalty is not charged again for this dish.
    /// </summary>
    public bool isDishBurned;
    bool isDishCooked;
    UnityEngine.Sprite originalSprite;
    UnityEngine.GameObject tutorialManager;


    //TIMER
    Image GreenImage;
    /// <summary>
    /// The green bar shows cooking progress and the red bar the burn countdown; the Completed flags
    /// make each bar hide itself only once.
    /// </summary>
    Image RedImage;
    GameObject GreenOutline;
    GameObject RedOutline;
    bool GreenCompleted, RedCompleted;


    void Start()
    { 
        InitiallizeBarImages();
        // Drops the first four characters of the object name and keeps what precedes the first
        // "(", so a name whose tail is "3(Clone)" yields dishID 3; int.Parse throws if that part
        // is not a number.
        string nameWithoutPrefix = transform.name.Substring(4);
        string[] splitName = nameWithoutPrefix.Split('(');
        dishID = int.Parse(splitName[0]);

        // Dish 3 and dish 4 each have their own upgrade per selected restaurant, read from
        // PlayerPrefs with 0 as the default; only a stored 1 applies the cut.
        if (dishID==3 && PlayerPrefs.GetInt(SharedPreferences.specialUpgrades[MapController.selectedRestaurant, 0], 0)==1) {
            //Reduce Cooking time of Main Dish by 30%
            cookingTime = cookingTime * 0.7f;
        }
        else if (dishID == 4 && PlayerPrefs.GetInt(SharedPreferences.specialUpgrades[MapController.selectedRestaurant, 1], 0) == 1) {
            //Reduce Cooking time of Entree Dish by 30%
            cookingTime = cookingTime * 0.7f;
        }
        currentTimer = 0;
        isDishCooked = false;
        isDishBurned = false;

        renderer = GetComponentInChildren<UnityEngine.SpriteRenderer>();
        // Keeps the first sprite so it can be shown again when the animator is switched off during
        // a drag.
        originalSprite = renderer.sprite;
        anim = GetComponentInChildren<UnityEngine.Animator>();
        anim.enabled = true;
        // Found by tag; Update and both timers query it every frame, so the scene needs an object
        // with this tag carrying TutorialControllerCook.
        tutorialManager = GameObject.FindGameObjectWithTag("tutorialManager");
    }
    void Update()
    {
     
        currentTimer += Time.deltaTime;
        // Check if dish has reached of required timer, no burn either
        if (!tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive && currentTimer >= cookingTime + burningTime && !isDishBurned && !transform.GetComponent<IngredientMover_2>().ingredientDragged && !transform.GetComponent<IngredientMover_2>().mealReady)
        {
            // Burning is skipped while the tutorial is active, while the dish is being dragged,
            // and once IngredientMover_2 reports the meal ready.
            Debug.Log("dish burned");
            isDishBurned = true;
            // Darkens the material to near black as the burned look.
            transform.GetComponent<Renderer>().material.color = new Color(0.1f, 0.1f, 0.1f, 1f);

            //Deduct the Penalty
            int coins = (PlayerPrefs.GetInt(SharedPreferences.coinsCount,10));
            // Stored coins default to 10 when none are saved, so a first burn with nothing stored
            // leaves 0; the burnt-dish total is raised by one for the saved statistics.
            coins -= 10;
            PlayerPrefs.SetInt(SharedPreferences.coinsCount, coins);
            int total= (PlayerPrefs.GetInt(SharedPreferences.totalDishesBurnt, 0));
            total++;
            PlayerPrefs.SetInt(SharedPreferences.totalDishesBurnt,total);
        }
        else if (currentTimer >= cookingTime && !isDishCooked)
        {
            Debug.Log("dish cooked");
            isDishCooked = true;
            // A cooked dish turns brown and moves 0.1 along local z, and the IngredientMover_2
            // component is enabled only from this point.
            transform.GetComponent<Renderer>().material.color = new Color(0.51f, 0.25f, 0f, 1f);
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z + 0.1f);
            transform.GetComponent<IngredientMover_2>().enabled = true;

            // Only on level 0 or the level that unlocks the first main dish dressing, and only
            // while the tutorial is active, the controller is asked to run its current step once
            // the dish is cooked.
            if (LevelsController.selectedLevel == 0 || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel)
            {
                if (tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
                {
                    int stepID = tutorialManager.GetComponent<TutorialControllerCook>().stepID;
                    tutorialManager.GetComponent<TutorialControllerCook>().RunBasicTutorialWithStepID(stepID);
                }
            }
        }
        //if picking up, no animation
        if (transform.GetComponent<IngredientMover_2>().ingredientDragged)
        {
            // While dragged, the animation is stopped and the first sprite replaces whatever frame
            // was playing.
            anim.enabled = false;
            renderer.sprite = originalSprite;
        }
        else
        {
            anim.enabled = true;
        }

        // The green bar runs every frame; the red one runs only after the dish is cooked, so the
        // two bars fill one after the other.
        RunCookingTimer();
        if (isDishCooked)
        {
            RunBurningTimer();
        }
    }
    private void BurntDish()
    {
        MainGameController.mainIngredientsInfo[dishID - 1].CurrentCount -= 1;
        MainGameController.mainIngredientsInfo[dishID - 1].CanCreate = true;

        transform.GetComponentInParent<CookingWareHandler_2>().isCookingWareEmpty = true;
        Destroy(gameObject);

    }
    //TIMERS
    public void InitiallizeBarImages()
    {
        // Both IDs are written by MainIngredientsHandler_2 in placeIngredient; the stove ID is the
        // placement index, and index 0 to 2 maps to suffix 1 to 3, e.g. dish 4 on stove 1 uses
        // Green4_2 and Red4_2 under Canvas/Timers.
        int stoveId = PlayerPrefs.GetInt(SharedPreferences.ActiveStoveID, 0);
        int DishId = PlayerPrefs.GetInt(SharedPreferences.ActiveDishID, 0);
        Debug.LogError("STOVE ID: " + stoveId);
        Debug.LogError("DISH ID: " + DishId);

        switch (DishId)
        {
            case 3:
                {
                    if (stoveId == 0)
                    {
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

        // Only dish IDs 3 and 4 with stove IDs 0 to 2 assign the bars, and these lines need them
        // assigned; both bars start empty and visible, ready for the timers.
        RedImage.gameObject.SetActive(true);
        GreenImage.gameObject.SetActive(true);
        GreenImage.fillAmount = 0;
        RedImage.fillAmount = 0;
        GreenCompleted = RedCompleted = false;


    }

    public void RunCookingTimer()
    {
        if (!tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
        {

            // Each frame adds deltaTime divided by cookingTime, so with 7 seconds about 1/7 fills
            // per second and the bar is full after roughly 7 seconds outside the tutorial.
            if (GreenImage.fillAmount < 1)
            {
                GreenOutline.SetActive(true);
                GreenImage.fillAmount += 1.0f / cookingTime * Time.deltaTime;
            }

            // Unity clamps fillAmount to the 0 to 1 range, so the last increment lands exactly on
            // 1 and this test passes; GreenCompleted keeps the hiding from repeating.
            if (GreenImage.fillAmount == 1 && GreenCompleted == false)
            {
                GreenCompleted = true;
                GreenOutline.SetActive(false);
                GreenImage.gameObject.SetActive(false);
            }
        }
    }
    public void RunBurningTimer()
    {
        if (!tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
        {
            // Same scheme as the green bar but over burningTime, e.g. 5 seconds fills 0.2 per
            // second.
            if (RedImage.fillAmount < 1)
            {
                RedOutline.SetActive(true);
                RedImage.fillAmount += 1.0f / burningTime * Time.deltaTime;
            }

            if (RedImage.fillAmount == 1 && RedCompleted == false)
            {
                RedCompleted = true;
                RedOutline.SetActive(false);
                RedImage.gameObject.SetActive(false);
            }
        }
    }

    private void OnDestroy()
    {
        // Hides both bars and their outlines when the dish object goes away, so the stove shows no
        // bar until the next dish calls InitiallizeBarImages; the null checks cover bars that were
        // never assigned.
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

}
