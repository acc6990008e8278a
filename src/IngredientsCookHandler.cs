/*
 * Drives one cooking dish from placement until it is done or burnt. Start reads the stove and dish
 * choice that placement stored in PlayerPrefs to pick that stove's green and red UI bars, and
 * takes the dish number from the object's name. Update adds frame time to one timer. Past
 * cookingTime the dish turns brown and its IngredientMover is enabled so it can be dragged. Past
 * cookingTime plus burningTime, while it sits undragged and not ready, it turns dark and the
 * persistent burnt count grows. The green bar fills over cookingTime, then the red bar over
 * burningTime, both pausing while the tutorial runs, and OnDestroy hides them again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class IngredientsCookHandler : MonoBehaviour
{
    /// <summary>
    /// Set once the dish burns and never cleared here, so the burn branch and the burnt count run
    /// only once per dish.
    /// </summary>
    public bool isDishBurned;

    /// <summary>
    /// Seconds from placement until cooked. Start cuts it by 30% for dish 3 or 4 when the upgrade
    /// flag stored for the selected restaurant is 1, e.g. 7 becomes 4.9.
    /// </summary>
    public float cookingTime=7f;
    /// <summary>
    /// Seconds after cooking before burning. The burn check fires at cookingTime + burningTime,
    /// which is 12 s with both defaults.
    /// </summary>
    public float burningTime=5f;

    /// <summary>
    /// Parsed from the object's name in Start; 3 and 4 select the two upgrade slots.
    /// </summary>
    private int dishID;
    /// <summary>
    /// Seconds since Start, counted every frame even during the tutorial; it alone decides cooked
    /// and burnt.
    /// </summary>
    private float currentTimer;
    private bool isDishCooked;
    /// <summary>
    /// Sprite from before any animation, put back while the dish is dragged so a mid-animation
    /// frame is not shown.
    /// </summary>
    private Sprite originalSprite;

    private SpriteRenderer renderer;
    private Animator anim;
    private GameObject tutorialManager;

    /// <summary>
    /// Bars and outlines for the stove this dish sits on, looked up once in InitiallizeBarImages.
    /// The Completed flags make each bar hide only the first time it reaches full.
    /// </summary>
    private Image GreenImage;
    private Image RedImage;
    private GameObject GreenOutline;
    private GameObject RedOutline;
    private bool GreenCompleted;
    private bool RedCompleted;

    // Start is called before the first frame update
    void Start()
    {
        // Runs first and reads ActiveDishID and ActiveStoveID. Those keys hold only the latest
        // placement, so they must still describe this dish when Start runs.
        InitiallizeBarImages();
        // Drops the first four characters and keeps the text before the first '(', which int.Parse
        // must accept. A name "abc-4(Clone)" gives "4(Clone)", then "4", so dishID is 4. A name
        // shorter than four characters makes Substring throw.
        string nameWithoutPrefix = this.transform.name.Substring(4);
        string[] NameParts = nameWithoutPrefix.Split('(');
        dishID = int.Parse(NameParts[0]);
        // Upgrade slot 0 applies to dish 3 and slot 1 to dish 4. An unset key reads as 0, so no
        // speed-up.
        if(dishID==3 && PlayerPrefs.GetInt(SharedPreferences.specialUpgrades[MapController.selectedRestaurant,0],0)==1){
            this.cookingTime *=0.7f;
        }           
        else if(dishID==4 && PlayerPrefs.GetInt(SharedPreferences.specialUpgrades[MapController.selectedRestaurant,1],0)==1){
            this.cookingTime *=0.7f;
        }            
        currentTimer = 0f;
        isDishCooked = false;
        isDishBurned = false;
        // The sprite and animator sit on a child, so both are found with GetComponentInChildren.
        renderer = GetComponentInChildren<SpriteRenderer>();
        originalSprite = renderer.sprite;
        anim = GetComponentInChildren<Animator>();
        anim.enabled = true;
        // Found by tag. Update and both bar timers read its TutorialControllerCook every frame, so
        // the tagged object must exist.
        tutorialManager = GameObject.FindGameObjectWithTag("tutorialManager");
    }

    // Update is called once per frame
    void Update()
    {
        currentTimer += Time.deltaTime;

        // Because of the else, burning takes precedence over cooking in the same frame. It needs
        // the tutorial off and the dish neither held nor marked mealReady, so a dish still held
        // past its time is checked again after release.
        if(!tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive &&
           currentTimer >= cookingTime+burningTime &&
           !isDishBurned &&
           !transform.GetComponent<IngredientMover>().ingredientDragged && 
           !transform.GetComponent<IngredientMover>().mealReady){
            Debug.Log("dish burned");
            isDishBurned = true;
            // Reading material gives this renderer its own material instance, so other dishes keep
            // their color.
            transform.GetComponent<Renderer>().material.color = new Color(0.1f,0.1f,0.1f,1f);

            // The burnt total is kept across sessions in PlayerPrefs: it is read, incremented and
            // written back.
            int dishesBurnt = PlayerPrefs.GetInt(SharedPreferences.totalDishesBurnt,0);
            dishesBurnt++;
            PlayerPrefs.SetInt(SharedPreferences.totalDishesBurnt,dishesBurnt);
        }
        else if(currentTimer>=cookingTime && !isDishCooked){
            Debug.Log("dish cooked");
            isDishCooked=true;
            transform.GetComponent<Renderer>().material.color = new Color(0.51f, 0.25f, 0f,1f);
            // Nudges the dish 0.1 along local z once, when it first counts as cooked.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z + 0.1f);
            // Dragging becomes possible only here, after cooking finishes.
            transform.GetComponent<IngredientMover>().enabled = true;

            //tutorial
            if(LevelsController.selectedLevel==0
               || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel){
                    if(tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive){
                        int id = tutorialManager.GetComponent<TutorialControllerCook>().stepID;
                        tutorialManager.GetComponent<TutorialControllerCook>().RunBasicTutorialWithStepID(id);
                    }
               }
        }
        // While held, the animation stops and the first sprite is shown; after release the
        // animator runs again.
        if (transform.GetComponent<IngredientMover>().ingredientDragged)
        {
            anim.enabled = false;
            renderer.sprite = originalSprite;
        }
        else
        {
            anim.enabled = true;
        }

        // The green bar updates every frame, the red one only after cooking, so red starts filling
        // once green's time is up.
        RunCookingTimer();
        if(isDishCooked)
        {
            RunBurningTimer();
        }
        
    }

    void BurntDish()
    {
        MainGameController.mainIngredientsInfo[dishID - 1].CurrentCount--;
        MainGameController.mainIngredientsInfo[dishID - 1].CanCreate = true;
        transform.GetComponentInParent<CookingWareHandler_0>().isCookingWareEmpty = true;
        Destroy(gameObject);
    }

    /// <summary>
    /// Picks the bar pair under Canvas/Timers named from the dish and stove. For example, dish 4 on
    /// stove 1 gives Green4_2 and Red4_2, each with an Outline child. It expects dish 3 or 4 and
    /// stove 0–2, since only those cases set the fields used after the switch.
    /// </summary>
    public void InitiallizeBarImages(){
        int stoveID = PlayerPrefs.GetInt(SharedPreferences.ActiveStoveID, 0);
        int activeDishID = PlayerPrefs.GetInt(SharedPreferences.ActiveDishID, 0);
        Debug.LogError("STOVE ID: " + stoveID);
        Debug.LogError("DISH ID: " + activeDishID);

        switch(activeDishID)
        {
            case 3: if(stoveID==0){
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green3_1").GetComponent<Image>();  
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red3_1").GetComponent<Image>();
                        GreenOutline= GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green3_1").gameObject.transform.Find("Outline").gameObject;
                        RedOutline= GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red3_1").gameObject.transform.Find("Outline").gameObject;
                    }
                    else if(stoveID==1){
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green3_2").GetComponent<Image>();  
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red3_2").GetComponent<Image>();
                        GreenOutline= GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green3_2").gameObject.transform.Find("Outline").gameObject;
                        RedOutline= GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red3_2").gameObject.transform.Find("Outline").gameObject;
                    }
                    else if(stoveID==2){
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green3_3").GetComponent<Image>();  
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red3_3").GetComponent<Image>();              
                        GreenOutline= GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green3_3").gameObject.transform.Find("Outline").gameObject;
                        RedOutline= GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red3_3").gameObject.transform.Find("Outline").gameObject;
                    }
                    break;

            case 4: if(stoveID==0){
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green4_1").GetComponent<Image>();  
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red4_1").GetComponent<Image>();
                        GreenOutline= GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green4_1").gameObject.transform.Find("Outline").gameObject;
                        RedOutline= GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red4_1").gameObject.transform.Find("Outline").gameObject;
                    }
                    else if(stoveID==1){
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green4_2").GetComponent<Image>();  
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red4_2").GetComponent<Image>();
                        GreenOutline= GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green4_2").gameObject.transform.Find("Outline").gameObject;
                        RedOutline= GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red4_2").gameObject.transform.Find("Outline").gameObject;
                    }
                    else if(stoveID==2){
                        GreenImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green4_3").GetComponent<Image>();  
                        RedImage = GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red4_3").GetComponent<Image>();              
                        GreenOutline= GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Green4_3").gameObject.transform.Find("Outline").gameObject;
                        RedOutline= GameObject.Find("Canvas").gameObject.transform.Find("Timers").gameObject.transform.Find("Red4_3").gameObject.transform.Find("Outline").gameObject;
                    }
                    break;
        }

        // Both bars start shown and empty, and the Completed flags reset, so a stove's bars can be
        // reused by the next dish.
        RedImage.gameObject.SetActive(true);
        GreenImage.gameObject.SetActive(true);
        GreenImage.fillAmount=0;
        RedImage.fillAmount=0;
        GreenCompleted = RedCompleted = false;
    }
    public void RunCookingTimer(){

        if (tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive == false)
        {

            if (GreenImage.fillAmount < 1)
            {
                GreenOutline.SetActive(true);
                // Adds deltaTime/cookingTime per frame. At 7 s and 60 fps each frame adds about
                // 0.0024, so the bar fills in about 7 s of non-tutorial play.
                GreenImage.fillAmount += (1.0f / (cookingTime) * Time.deltaTime);               
            }

            // Image clamps fillAmount to 1, so the exact comparison succeeds once the bar is full;
            // the flag keeps the hide from repeating.
            if (GreenImage.fillAmount == 1 && !GreenCompleted)
            {
                GreenCompleted = true;
                GreenOutline.SetActive(false);
                GreenImage.gameObject.SetActive(false);
            }
        }
    }
    public void RunBurningTimer(){

        if (tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive == false)
        { 
            if (RedImage.fillAmount < 1)
            {
                RedOutline.SetActive(true);
                // Same rate rule as the green bar but with burningTime, e.g. 5 s gives 0.2 per
                // second.
                RedImage.fillAmount += (1.0f / (burningTime) * Time.deltaTime);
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
    /// The bars are scene objects the dish does not own, so they are hidden when it is destroyed.
    /// The null checks cover a dish whose lookup set nothing.
    /// </summary>
    void OnDestroy()
    {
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
