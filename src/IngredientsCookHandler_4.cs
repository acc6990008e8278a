/*
 * Drives one dish on a stove: it counts cooking time, then burning time, recolours the dish when
 * it is done or burnt, and fills two on-screen bars (green for cooking, red for burning). At Start
 * it reads which dish and which stove are active from PlayerPrefs keys that
 * MainIngredientsHandler_4.placeIngredient writes just before it instantiates the dish, so those
 * keys must already hold this dish's values. Each Update advances one shared timer, checks the
 * burn and cook thresholds, and then advances the matching bar. The tutorial controller's
 * isTutorialActive flag stops burning and freezes both bars, but the timer keeps running.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngredientsCookHandler_4 : MonoBehaviour
{
    /// <summary>
    /// Set once the dish passes cookingTime + burningTime while it sits on the stove; public so
    /// other scripts can read it.
    /// </summary>
    [HideInInspector]
    public bool isDishBurned;
    /// <summary>
    /// Seconds until the dish counts as cooked; Start may cut it to 70% when an upgrade is owned.
    /// </summary>
    public float cookingTime = 7f;
    /// <summary>
    /// Extra seconds after cooking before the dish burns, so the default burn point is 7 + 5 = 12
    /// seconds.
    /// </summary>
    public float burningTime = 5f;
    /// <summary>
    /// Parsed from the object's name in Start; 3 and 4 are the values that get special handling
    /// here.
    /// </summary>
    private int dishID;
    /// <summary>
    /// Grows by Time.deltaTime every frame and never resets, so cook and burn both measure from
    /// spawn.
    /// </summary>
    private float currentTimer;
    private bool isDishCooked;
    /// <summary>
    /// Sprite captured at Start and put back whenever a drag stops the animation.
    /// </summary>
    private Sprite originalSprite;
    private SpriteRenderer renderer;
    private Animator anim;

    private GameObject tutorialManager;

    private Image GreenImage;
    private Image RedImage;
    private GameObject GreenOutline;
    private GameObject RedOutline;

    /// <summary>
    /// Ensure the bar-finished branch in RunCookingTimer and RunBurningTimer runs only once per
    /// bar.
    /// </summary>
    private bool GreenCompleted;
    private bool RedCompleted;

    // Start is called before the first frame update
    void Start()
    {
        // Runs first so the bars are found and zeroed before the first Update reads them.
        InitiallizeBarImages();
        // Drops the first four characters and keeps the digits before "(" (Instantiate's "(Clone)"
        // suffix); a name whose fifth character onward reads "3(Clone)" gives dishID 3. int.Parse
        // throws if that part is not a number.
        string dishName = transform.name.Substring(4);
        string[] nameParts = dishName.Split('(');
        dishID = int.Parse(nameParts[0]);

        // The per-restaurant upgrade flag for this dish shortens cooking by 30%: 7 seconds becomes
        // 4.9.
        if (dishID == 3 && PlayerPrefs.GetInt(SharedPreferences.specialUpgrades[MapController.selectedRestaurant, 0], 0) == 1)
        {
            cookingTime *= 0.7f;
        }
        else if (dishID == 4 && PlayerPrefs.GetInt(SharedPreferences.specialUpgrades[MapController.selectedRestaurant, 1], 0) == 1)
        {
            cookingTime *= 0.7f;
        }

        currentTimer = 0;
        isDishCooked = false;
        isDishBurned = false;
        renderer = GetComponentInChildren<SpriteRenderer>();
        // Stored before the animator changes the sprite, so it is the resting frame.
        originalSprite = renderer.sprite;
        anim = GetComponentInChildren<Animator>();
        anim.enabled = true;
        // Looked up by tag, and this object is used every frame with no null check, so the scene
        // must contain it.
        tutorialManager = GameObject.FindGameObjectWithTag("tutorialManager");
    }

    // Update is called once per frame
    void Update()
    {
        // This counter is not paused by the tutorial; only the burn check and the bars test the
        // tutorial flag.
        currentTimer += Time.deltaTime;

        //check if the dish might be burnt
        if (!tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive && currentTimer >= cookingTime + burningTime && !isDishBurned && !transform.GetComponent<IngredientMover_4>().ingredientDragged && !transform.GetComponent<IngredientMover_4>().mealReady)
        {
            // Burning needs all of these: no active tutorial, time past both phases, not already
            // burnt, not being dragged, and the mover not marked mealReady. A dish that is being
            // dragged when time runs out can still burn on a later frame once it is released.
            Debug.Log("dish burned");
            isDishBurned = true;
            // A near-black tint marks the dish as burnt.
            transform.GetComponent<Renderer>().material.color = new Color(0.1f, 0.1f, 0.1f, 1f);
        }
        //check if the dish might be cooked 
        else if (currentTimer >= cookingTime && !isDishCooked)
        {
            // Because of the else, this cannot run on the same frame as the burn branch, and the
            // isDishCooked guard makes it a one-time step.
            Debug.Log("dish cooked");
            isDishCooked = true;
            if (dishID == 3)
            {
                // Dish 3 gets a replacement material from Resources; every other dish keeps its
                // material and only gets a brown tint.
                transform.GetComponent<Renderer>().material = Resources.Load("Prefabs/Restaurant-4/Ingredients/MainDish/Materials/MainDish") as Material;
            }
            else
            {
                transform.GetComponent<Renderer>().material.color = new Color(0.51f, 0.25f, 0f, 1f);
            }

           // Moves the dish 0.1 along local z once it is cooked.
           transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z + 0.1f);
            // The mover component is switched on at this point, after the cooked state is set.
            transform.GetComponent<IngredientMover_4>().enabled = true;

            //Tutorial
            if (LevelsController.selectedLevel == 0 || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel)
            {
                if (tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
                {
                    // While the tutorial is active, finishing the cook replays the tutorial's
                    // current step.
                    int currStep = tutorialManager.GetComponent<TutorialControllerCook>().stepID;
                    tutorialManager.GetComponent<TutorialControllerCook>().RunBasicTutorialWithStepID(currStep);
                }
            }
        }

        //if the dish is being dragged stop the cooking animation
        if (transform.GetComponent<IngredientMover_4>().ingredientDragged)
        {
            // Turning the animator off leaves whatever frame it last set, so the stored sprite is
            // restored.
            anim.enabled = false;
            renderer.sprite = originalSprite;
        }
        else
            anim.enabled = true;

        // The green bar fills every frame from spawn; the red bar starts only after the cooked
        // flag is set.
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
        transform.GetComponentInParent<CookingWareHandler_4>().isCookingWareEmpty = true;
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Bar objects are named Green or Red plus dish and stove plus one. For example, dish 4 on
    /// stove 1 picks "Green4_2" and "Red4_2" under Canvas/Timers, each with an "Outline" child.
    /// Bars are assigned only for dish 3 or 4 and stove 0 to 2.
    /// </summary>
    public void InitiallizeBarImages()
    {
        int stoveId = PlayerPrefs.GetInt(SharedPreferences.ActiveStoveID, 0);
        int dishId = PlayerPrefs.GetInt(SharedPreferences.ActiveDishID, 0);

        switch (dishId)
        {
            case 3:                                                                 //Main dish
                switch (stoveId)
                {
                    case 0:
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Green3_1").GetComponent<Image>();
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Red3_1").GetComponent<Image>();
                        GreenOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Green3_1").gameObject.transform.Find("Outline").gameObject;
                        RedOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Red3_1").gameObject.transform.Find("Outline").gameObject;

                        break;

                    case 1:
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Green3_2").GetComponent<Image>();
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Red3_2").GetComponent<Image>();
                        GreenOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Green3_2").gameObject.transform.Find("Outline").gameObject;
                        RedOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Red3_2").gameObject.transform.Find("Outline").gameObject;

                        break;

                    case 2:
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Green3_3").GetComponent<Image>();
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Red3_3").GetComponent<Image>();
                        GreenOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Green3_3").gameObject.transform.Find("Outline").gameObject;
                        RedOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Red3_3").gameObject.transform.Find("Outline").gameObject;

                        break;
                    default:
                        break;
                }
                break;
            //Entree
            case 4:
                switch (stoveId)
                {
                    case 0:
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Green4_1").GetComponent<Image>();
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Red4_1").GetComponent<Image>();
                        GreenOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Green4_1").gameObject.transform.Find("Outline").gameObject;
                        RedOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Red4_1").gameObject.transform.Find("Outline").gameObject;

                        break;

                    case 1:
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Green4_2").GetComponent<Image>();
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Red4_2").GetComponent<Image>();
                        GreenOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Green4_2").gameObject.transform.Find("Outline").gameObject;
                        RedOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Red4_2").gameObject.transform.Find("Outline").gameObject;

                        break;

                    case 2:
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Green4_3").GetComponent<Image>();
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Red4_3").GetComponent<Image>();
                        GreenOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Green4_3").gameObject.transform.Find("Outline").gameObject;
                        RedOutline = GameObject.Find("Canvas").gameObject.transform.Find("Timers").transform.Find("Red4_3").gameObject.transform.Find("Outline").gameObject;

                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
        // Both bars are shown empty and their completion flags are cleared, so each new dish
        // starts fresh bars.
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
            if (GreenImage.fillAmount < 1)
            {
                GreenOutline.SetActive(true);
                // Adds 1/cookingTime of the bar per second, so the bar fills in cookingTime
                // seconds. For example, 4.9 seconds gives about 0.204 per second.
                GreenImage.fillAmount += (1f / cookingTime) * Time.deltaTime;
            }
            // Unity's Image clamps fillAmount to 0..1, so the last step lands exactly on 1 and
            // this equality test can succeed.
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
        if (!tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
        {
            if (RedImage.fillAmount < 1)
            {
                RedOutline.SetActive(true);
                // Same rate rule as the green bar, using burningTime: 5 seconds gives 0.2 per
                // second.
                RedImage.fillAmount += (1f / burningTime) * Time.deltaTime;
            }
            if (RedImage.fillAmount == 1 && !RedCompleted)
            {
                RedCompleted = true;
                RedOutline.SetActive(false);
                RedImage.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides whichever bars this dish was using so they do not stay on screen after the dish is
    /// removed.
    /// </summary>
    void OnDestroy()
    {
        if(RedImage != null)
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
