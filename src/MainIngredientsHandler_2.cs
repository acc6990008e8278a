/*
 * Lets the player place an ingredient by tapping or clicking its source object: managePlayerTouch
 * raycasts on the press frame, UseItemIfAvailable checks the matching DishCounter stock, and
 * placeIngredient puts an instance on a plate or on an empty cookware slot. factoryID (1 to 4)
 * selects the prefab, the entry in MainGameController.mainIngredientsInfo and the kind of
 * placement: 1 and 2 go to plates, 3 and 4 to cookware. It stores the dish and placement index in
 * PlayerPrefs, which IngredientsCookHandler_2 reads in its Start to pick its timer bars. It also
 * advances the cooking tutorial.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainIngredientsHandler_2 : MonoBehaviour
{
    /// <summary>
    /// Indexed by factoryID - 1, so element 0 is the prefab for factory 1.
    /// </summary>
    public GameObject[] ingredientsArray;
    /// <summary>
    /// Plates for factories 1 and 2, or cookware carrying CookingWareHandler_2 for 3 and 4; the
    /// index chosen among these becomes the stored stove ID.
    /// </summary>
    public GameObject[] ingredientsPlacement;
    public int factoryID;

    public GameObject tutorialManager;

    public AudioSource placementSfx;

    private RaycastHit hitInfo;
    private Ray ray;

    void Start()
    {}

    void Update()
    {
        managePlayerTouch();
    }

    private void managePlayerTouch()
    {
        // Only the first frame of a touch or a mouse press counts; held or idle input returns
        // early with no raycast.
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
            GameObject objectHit = hitInfo.transform.gameObject;
            
            // The hit object must be tagged "ingredient" and share this object's name, so each
            // handler reacts only to presses on its own source object.
            if (objectHit.tag == "ingredient" && objectHit.name == gameObject.name )
            {
                // Placement also needs a free count slot (CanCreate) and the check flag on this
                // object's Movmentchecking, which PlateHandler_2 clears while a plate is being
                // dragged.
                if ( MainGameController.mainIngredientsInfo[factoryID - 1].CanCreate && gameObject.GetComponent<Movmentchecking>().check)
                {
                    Debug.Log("Place Main Ingredient Part1");
                    UseItemIfAvailable();
                }
            }
        }
    }

    private void placeIngredient()
    {
        // Stored before the placement search, so it is written even when no slot turns out to be
        // free.
        PlayerPrefs.SetInt(SharedPreferences.ActiveDishID, factoryID);

        int ingredientIndex = factoryID - 1;
        int placementIndex = -1;
        if (factoryID == 1 || factoryID == 2)
        {
            // Plates take the first inactive placement, while cookware takes the first active and
            // empty one; if none fits, placementIndex stays -1 and nothing is placed.
            for (int i = 0; i < ingredientsPlacement.Length; i++)
            {
                if (ingredientsPlacement[i].activeInHierarchy == false)
                {
                    placementIndex = i;
                    break;
                }
            }
        }
        else {
            for (int i = 0; i < ingredientsPlacement.Length; i++)
            {
                if (ingredientsPlacement[i].activeInHierarchy == true && ingredientsPlacement[i].GetComponent<CookingWareHandler_2>().isCookingWareEmpty)
                {
                    placementIndex = i;
                    break;
                }
            }
        }
        if (placementIndex == -1)
        {
            return;
        }
        // Counts one more live item; e.g. with MaxCount 2, the second placement brings
        // CurrentCount to 2 and blocks creation until a serve or a discard in PlateHandler_2
        // lowers it and sets CanCreate back to true.
        MainGameController.mainIngredientsInfo[ingredientIndex].CurrentCount++;
        int tmpCurrentCount = MainGameController.mainIngredientsInfo[ingredientIndex].CurrentCount;
        int tmpMaxCount = MainGameController.mainIngredientsInfo[ingredientIndex].MaxCount;

        if (tmpCurrentCount >= tmpMaxCount)
        {
            MainGameController.mainIngredientsInfo[ingredientIndex].CanCreate = false;
        }
        // Written before Instantiate so that the new dish's Start, which runs later, can read it
        // to pick its timer bars.
        PlayerPrefs.SetInt(SharedPreferences.ActiveStoveID, placementIndex);
        ingredientsPlacement[placementIndex].SetActive(true);
        // Created at the origin, then parented and given a zero local position so it sits at the
        // placement's origin before the per-factory offsets below.
        GameObject ingredient = Instantiate(ingredientsArray[ingredientIndex], new Vector3(0f, 0f, 0f), Quaternion.Euler(90, 180, 0));
        ingredient.transform.parent = ingredientsPlacement[placementIndex].transform;
        // Prefixing the placement name puts the parent's name into the child's name;
        // PlateHandler_2 later searches this name for letters to decide which count to release.
        ingredient.name = ingredient.transform.parent.name + "-" + ingredient.name;
        ingredient.transform.localPosition = Vector3.zero;

        if (factoryID == 1 || factoryID == 2)
        {
            Debug.Log("MainIngredientsHandler_2 || CHECK 1 ");
            // The factory ID goes into the plate's content list, which PlateHandler_2 hands to the
            // customer when the plate is served.
            ingredient.transform.parent.GetComponent<PlateHandler_2>().deliveryItemsContent.Add(factoryID);
            if (factoryID == 1)
            {
                Debug.Log("MainIngredientsHandler_2 || CHECK 2 ");
                ingredient.transform.localPosition = new Vector3(ingredient.transform.localPosition.x, ingredient.transform.localPosition.y - 0.05f, ingredient.transform.localPosition.z + 0.1f);
            }
            else if(factoryID == 2){
                Debug.Log("MainIngredientsHandler_2 || CHECK 3 ");
                ingredient.transform.localPosition = new Vector3(ingredient.transform.localPosition.x, ingredient.transform.localPosition.y - 0.03f, ingredient.transform.localPosition.z + 0.1f);
            }
            AudioController.Instance.PlayEffect(placementSfx);
        }
        else
        {
            Debug.Log("MainIngredientsHandler_2 || CHECK 4 ");
            // Marks the cookware busy until the dish is taken off or burns.
            ingredientsPlacement[placementIndex].GetComponent<CookingWareHandler_2>().isCookingWareEmpty = false;

            if (factoryID == 4)
            {
                Debug.Log("MainIngredientsHandler_2 || CHECK 5 ");
                ingredient.transform.localPosition = new Vector3(ingredient.transform.localPosition.x, ingredient.transform.localPosition.y+0.05f, ingredient.transform.localPosition.z + 0.05f);
                // Factory 4 also turns on the cookware's first child object.
                ingredientsPlacement[placementIndex].transform.GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                Debug.Log("MainIngredientsHandler_2 || CHECK 6 ");
                ingredient.transform.localPosition = new Vector3(ingredient.transform.localPosition.x + 0.0625f, ingredient.transform.localPosition.y, ingredient.transform.localPosition.z + 0.05f);
            }
        }

        // The controller is moved on one step; then steps below 3 and steps 7 and 8 run the basic
        // step, step 3 highlights the first stove and step 9 the second, and other steps get
        // nothing here.
        if (LevelsController.selectedLevel == 0 || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel)
        {
            if (tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
            {
                tutorialManager.GetComponent<TutorialControllerCook>().PropogateToNextStep();
                int stepID = tutorialManager.GetComponent<TutorialControllerCook>().stepID;
                if (stepID < 3 || (stepID > 6 && stepID < 9))
                {
                    tutorialManager.GetComponent<TutorialControllerCook>().RunBasicTutorialWithStepID(stepID);
                }
                if (stepID == 3)
                {
                    Debug.Log("Here Highlighting Main Stove");
                    tutorialManager.GetComponent<TutorialControllerCook>().HighLight1stStove();

                }
                if (stepID == 9)
                {
                    Debug.Log("Here Highlighting Entree Stove");
                    tutorialManager.GetComponent<TutorialControllerCook>().HighLight2ndStove();

                }

            }
        }
    }

   
    public void UseItemIfAvailable()
    {
        // Reads all four stock counters and places only when the counter for this factoryID is at
        // least 1: 1 uses main part 1, 2 appetizer part 1, 3 main part 2, 4 appetizer part 2; any
        // other ID places nothing.
        int mainIngredientPart01Count = DishCounter.GetMainDishPart01();
        int mainIngredientPart02Count = DishCounter.GetMainDishPart02();

        int entreeIngredientPart01Count = DishCounter.GetAppetizerPart01();
        int entreeIngredientPart02Count = DishCounter.GetAppetizerPart02();

        switch (factoryID)
        {
            case 1:
                {
                    if (mainIngredientPart01Count >= 1)
                    {
                        placeIngredient();
                    }
                    break;
                }
            case 2:
                {
                    if (entreeIngredientPart01Count >= 1)
                    {
                        placeIngredient();
                    }
                    break;
                }
            case 3:
                {
                    if (mainIngredientPart02Count >= 1)
                    {
                        placeIngredient();
                    }
                    break;
                }
            case 4:
                {
                    if (entreeIngredientPart02Count >= 1)
                    {
                        placeIngredient();
                    }
                    break;
                }
        }
    }
}
