/*
 * Spawns a dish from one ingredient source, chosen by factoryID 1 to 4, onto the first free plate
 * or cooking ware. A tap or click whose raycast hits a tagged object with this object's name
 * starts placement, but only when the shared ingredient info for this source allows creation and
 * this object's Movmentchecking check is set. UseItemIfAvailable starts placement instead when
 * DishCounter reports stock. Placement records the dish and slot in PlayerPrefs, raises the shared
 * count, parents the new object to the slot and, in the tutorial, moves the tutorial along.
 */
using UnityEngine;

public class MainIngredientsHandler : MonoBehaviour
{

    /// <summary>
    /// Prefabs indexed by factoryID - 1, so entries 0 to 3 match sources 1 to 4.
    /// </summary>
    public GameObject[] ingredientsArray;
    /// <summary>
    /// Sources 1 and 2 fill the first inactive plate here. Sources 3 and 4 use the first active
    /// ware whose CookingWareHandler_0 reports empty.
    /// </summary>
    public GameObject[] ingredientsPlacement;
    public GameObject tutorialManager;
    /// <summary>
    /// Also indexes MainGameController.mainIngredientsInfo at factoryID - 1.
    /// </summary>
    public int factoryID;
    public AudioSource placementSfx;
    private RaycastHit hitInfo;
    private Ray ray;
    

   
    // Start is called before the first frame update
    void Start()
    {
        
    }
    /// <summary>
    /// Places by stock alone: each source checks its own DishCounter count, e.g. source 3 needs
    /// GetMainDishPart02 of at least 1. It skips the CanCreate and Movmentchecking checks that a
    /// tap needs, and an unknown factoryID places nothing.
    /// </summary>
    public void UseItemIfAvailable(){
        int mainIngredientPart01Count = DishCounter.GetMainDishPart01();
        int mainIngredientPart02Count = DishCounter.GetMainDishPart02();
        int entreeIngredientPart01Count = DishCounter.GetAppetizerPart01();
        int entreeIngredientPart02Count = DishCounter.GetAppetizerPart02();
        
        switch(factoryID){
                case 1:     if(mainIngredientPart01Count>=1)
                            {
                                placeIngredient();
                            }
                            break;
                case 2:     if(entreeIngredientPart01Count>=1)
                            {
                                placeIngredient();
                            }
                            break;
                case 3:     if(mainIngredientPart02Count>=1)
                            {
                                placeIngredient();
                            }
                            break;
                case 4:     if(entreeIngredientPart02Count>=1)
                            {
                                placeIngredient();
                            }
                            break;
            }
        

      
    }

    // Update is called once per frame
    void Update()
    {
        managePlayerTouch();
    }

    void managePlayerTouch()
    {
        // A new touch takes precedence over the mouse; with neither started this frame, nothing is
        // tested.
        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began)
        {
            ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
        }
        else if (Input.GetMouseButtonDown(0))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        }
        else
        {
            return;
        }

        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject touchedGameObject = hitInfo.transform.gameObject;
            // Every source shares the "ingredient" tag, so the name match picks out this one.
            if (touchedGameObject.tag == "ingredient")
            {
                if (touchedGameObject.name == gameObject.name)
                {
                    // CanCreate turns false once the shared count reaches its maximum, and the
                    // check flag on this object must also be set.
                    if (MainGameController.mainIngredientsInfo[factoryID - 1].CanCreate && gameObject.GetComponent<Movmentchecking>().check == true)
                    {
                        Debug.Log("Place Main Ingredient Part1");
                        placeIngredient();
                    }
                }
            }
        }
    }

    void placeIngredient()
    {
        // Written even when no slot turns out to be free. IngredientsCookHandler.Start on the new
        // object reads it together with ActiveStoveID.
        PlayerPrefs.SetInt(SharedPreferences.ActiveDishID, factoryID);

        int arrayIndex = factoryID - 1;
        int placementIndex = -1;
        if(factoryID == 1 || factoryID ==2){
            for (int i = 0; i < ingredientsPlacement.Length; i++)
            {
                if (ingredientsPlacement[i].activeInHierarchy == false)
                {
                    placementIndex = i;
                    break;
                }
            }
        }
        else{
            for (int i = 0; i < ingredientsPlacement.Length; i++)
            {
                if (ingredientsPlacement[i].activeInHierarchy == true && ingredientsPlacement[i].GetComponent<CookingWareHandler_0>().isCookingWareEmpty)
                {
                    placementIndex = i;
                    break;
                }
            }
        }

        // With no free slot nothing is placed or counted.
        if (placementIndex == -1)
        {
            return;
        }

        // The slot index doubles as the stove ID for the bar lookup, so ware slots 0–2 match the
        // three bar sets.
        PlayerPrefs.SetInt(SharedPreferences.ActiveStoveID, placementIndex);
        

        // The count rises before spawning. With MaxCount 2, for example, the second placement sets
        // CanCreate false, and taps stop placing until PlateHandler lowers the count and sets it
        // back.
        MainGameController.mainIngredientsInfo[arrayIndex].CurrentCount++;
        int currentCount = MainGameController.mainIngredientsInfo[arrayIndex].CurrentCount;
        int maxCount = MainGameController.mainIngredientsInfo[arrayIndex].MaxCount;

        if (currentCount >= maxCount){
            MainGameController.mainIngredientsInfo[arrayIndex].CanCreate = false;
        }

        Debug.LogError("PLACEMENT ID: " + placementIndex);

        // Activating the slot makes a plate visible; a ware slot was already active to be chosen.
        ingredientsPlacement[placementIndex].SetActive(true);
        // The parent's name is prefixed to the new object's name, and PlateHandler's later name
        // checks read this child's name.
        GameObject ingredient = Instantiate(ingredientsArray[arrayIndex], new Vector3(0, 0, 0),Quaternion.Euler(90,180, 0));
        ingredient.transform.parent = ingredientsPlacement[placementIndex].transform;
        ingredient.name = ingredient.transform.parent.name + "-" + ingredient.name;
        ingredient.transform.localPosition = Vector3.zero;

        if(factoryID == 1 || factoryID ==2){
            // The plate's content list gets the source ID, which PlateHandler hands to a customer
            // on delivery.
            ingredient.transform.parent.GetComponent<PlateHandler>().deliveryItemsContent.Add(factoryID);

            if (factoryID == 1)
            {
                ingredient.transform.localPosition = new Vector3(ingredient.transform.localPosition.x, ingredient.transform.localPosition.y+0.1f, ingredient.transform.localPosition.z + 0.1f);
            }
            else
            {
                ingredient.transform.localPosition = new Vector3(ingredient.transform.localPosition.x, ingredient.transform.localPosition.y + 0.01f, ingredient.transform.localPosition.z + 0.1f);
            }
            
            ingredient.transform.localScale = new Vector3(0.07f, 0.009124201f, 0.08f);
            
            AudioController.Instance.PlayEffect(this.placementSfx);
        }
        else{
            // Marks the ware full so the next search skips it until something sets it empty again.
            ingredientsPlacement[placementIndex].GetComponent<CookingWareHandler_0>().isCookingWareEmpty = false;

            if(factoryID == 3){
                ingredient.transform.localPosition = new Vector3(ingredient.transform.localPosition.x+0.017f, ingredient.transform.localPosition.y + 0.061f, ingredient.transform.localPosition.z+0.15f);
            }
            if(factoryID == 4){
                ingredient.transform.localPosition = new Vector3(ingredient.transform.localPosition.x+0.012f, ingredient.transform.localPosition.y + 0.09f, ingredient.transform.localPosition.z+0.05f);
             
                
            }
               
            ingredient.transform.localScale = new Vector3(0.07f,0.02f, 0.062f);
        }

        //tutorial
        if(LevelsController.selectedLevel==0
               || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel){
                    // Each placement during the tutorial advances one step. Steps below 3 and
                    // steps 7–8 are then run directly, while steps 3 and 9 highlight the first and
                    // second stove instead.
                    if(tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive){
                        tutorialManager.GetComponent<TutorialControllerCook>().PropogateToNextStep();
                        int stepID = tutorialManager.GetComponent<TutorialControllerCook>().stepID;
                        Debug.LogError("->MainIng<-\t" + stepID);
                        if(stepID<3 || (stepID>6 && stepID<9))
                        {
                            Debug.LogError("!!!\t" + stepID);
                            tutorialManager.GetComponent<TutorialControllerCook>().RunBasicTutorialWithStepID(stepID);   
                        }
                        if(stepID==3) // to highlight StoveID = 0
                        {
                            Debug.Log("Here Highlighting Main Stove");
                            tutorialManager.GetComponent<TutorialControllerCook>().HighLight1stStove();
                        }
                        if(stepID==9) // to highlight StoveID = 1
                        {
                            Debug.Log("Here Highlighting Entree Stove");
                            tutorialManager.GetComponent<TutorialControllerCook>().HighLight2ndStove();
                        }
                    }
               }
    }

    
}
