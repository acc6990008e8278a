/*
 * Spawns a main ingredient when its source object is tapped or clicked, or when UseItemIfAvailable
 * is called. Items 1 and 2 go onto the first inactive plate; items 3 and 4 go into the first
 * active, empty cookware. Before spawning, it updates the shared count in
 * MainGameController.mainIngredientsInfo and writes the dish and slot to PlayerPrefs, which
 * IngredientsCookHandler_4 reads at its Start. Plates record the spawned item in
 * PlateHandler_4.deliveryItemsContent. Cookware is marked as no longer empty. During the tutorial,
 * each placement moves the tutorial forward.
 */
using UnityEngine;

public class MainIngredientsHandler_4 : MonoBehaviour
{
    public GameObject[] ingredientsArray;
    public GameObject[] ingredientsPlacement;
    public GameObject tutorialManager;

    /// <summary>
    /// 1-based item kind; factoryID - 1 indexes both mainIngredientsInfo and ingredientsArray.
    /// </summary>
    public int factoryID;
    public AudioSource placementSfx;
    private RaycastHit hitInfo;
    private Ray ray;

    // Update is called once per frame
    void Update()
    {
        managePlayerTouch();
    }

    private void managePlayerTouch()
    {
        // Only a touch that began this frame or a fresh left click counts; any other frame returns
        // at once.
        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began)
            ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
        else if (Input.GetMouseButtonDown(0))
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        else
            return;

        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject hitObject = hitInfo.transform.gameObject;
            // The hit object must have the ingredient tag and the same name as this object, so a
            // click on another source does not trigger this one.
            if (hitObject.tag == "ingredient" && hitObject.name == gameObject.name)
                if (MainGameController.mainIngredientsInfo[factoryID - 1].CanCreate && this.gameObject.GetComponent<Movmentchecking>().check)
                {
                    Debug.Log("Place Main Ingredient Part1");
                    placeIngredient();
                }

        }
    }

    private void placeIngredient()
    {
        // Written before the slot search, so it changes even when no free slot is found.
        PlayerPrefs.SetInt(SharedPreferences.ActiveDishID, factoryID);
        int selectedIngredientIndex = factoryID - 1;
        int selectedIngredientPlacementIndex = -1;

        //find placement space
        if (factoryID == 1 || factoryID == 2)
        {


            // Plates that are not active count as free.
            for (int i = 0; i < ingredientsPlacement.Length; i++)
            {
                if (!ingredientsPlacement[i].activeInHierarchy)
                {
                    selectedIngredientPlacementIndex = i;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < ingredientsPlacement.Length; i++)
            {
                // Cookware must already be active and report itself empty.
                if (ingredientsPlacement[i].activeInHierarchy && ingredientsPlacement[i].GetComponent<CookingWareHandler_4>().isCookingWareEmpty)
                {
                    selectedIngredientPlacementIndex = i;
                    break;
                }
            }
        }

        // With every slot taken, nothing is spawned and no count changes.
        if (selectedIngredientPlacementIndex == -1)
        {
            return;
        }

        //spawn main ingredient
        MainGameController.mainIngredientsInfo[selectedIngredientIndex].CurrentCount += 1;
        var currentCount = MainGameController.mainIngredientsInfo[selectedIngredientIndex].CurrentCount;
        var maxCount = MainGameController.mainIngredientsInfo[selectedIngredientIndex].MaxCount;
        // Creation stops when the count reaches the limit. For example, with MaxCount 2 the second
        // placement sets CanCreate to false. Removing a dish elsewhere lowers the count and sets
        // CanCreate back to true.
        if (currentCount >= maxCount)
        {
            MainGameController.mainIngredientsInfo[selectedIngredientIndex].CanCreate = false;
        }

        // The chosen slot index becomes the stove id that IngredientsCookHandler_4 uses to pick
        // its timer bars.
        PlayerPrefs.SetInt(SharedPreferences.ActiveStoveID, selectedIngredientPlacementIndex);

        ingredientsPlacement[selectedIngredientPlacementIndex].SetActive(true);
        // Spawned at the world origin and then reparented, so only the local position set next
        // matters.
        GameObject mainIngredientGameObject = Instantiate(ingredientsArray[selectedIngredientIndex], new Vector3(0f, 0f, 0f), Quaternion.Euler(90f, 180f, 0f));
        mainIngredientGameObject.transform.parent = ingredientsPlacement[selectedIngredientPlacementIndex].transform;
        // The dish's name starts with its slot's name; other scripts inspect these names, and
        // IngredientsCookHandler_4 parses a dish number out of its own name.
        mainIngredientGameObject.name = mainIngredientGameObject.transform.parent.name + "-" + mainIngredientGameObject.name;
        mainIngredientGameObject.transform.localPosition = Vector3.zero;


        if (factoryID == 1 || factoryID == 2)
        {
            // The plate's list is what PlateHandler_4 later hands to the customer.
            mainIngredientGameObject.transform.parent.GetComponent<PlateHandler_4>().deliveryItemsContent.Add(factoryID);

            if (factoryID == 1)
            {
                mainIngredientGameObject.transform.localPosition = new Vector3(mainIngredientGameObject.transform.localPosition.x, mainIngredientGameObject.transform.localPosition.y, mainIngredientGameObject.transform.localPosition.z + 0.1f);
            }
            else
            {
                mainIngredientGameObject.transform.localPosition = new Vector3(mainIngredientGameObject.transform.localPosition.x, mainIngredientGameObject.transform.localPosition.y, mainIngredientGameObject.transform.localPosition.z + 0.1f);
            }

            AudioController.Instance.PlayEffect(placementSfx);
        }
        else
        {
            // Marks the cookware as busy so the next search skips it until the dish is removed.
            ingredientsPlacement[selectedIngredientPlacementIndex].GetComponent<CookingWareHandler_4>().isCookingWareEmpty = false;
            if (factoryID == 3)
            {
                mainIngredientGameObject.transform.localPosition = new Vector3(mainIngredientGameObject.transform.localPosition.x, mainIngredientGameObject.transform.localPosition.y, mainIngredientGameObject.transform.localPosition.z + 0.15f);
            }
            if (factoryID == 4)
            {
                mainIngredientGameObject.transform.localPosition = new Vector3(mainIngredientGameObject.transform.localPosition.x, mainIngredientGameObject.transform.localPosition.y, mainIngredientGameObject.transform.localPosition.z + 0.05f);
            }
        }

        //Tutorial
        if (LevelsController.selectedLevel == 0 || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel)
        {
            if (tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
            {
                // Advances first, so the step checks below test the step that was just entered.
                tutorialManager.GetComponent<TutorialControllerCook>().PropogateToNextStep();
                int currStep = tutorialManager.GetComponent<TutorialControllerCook>().stepID;
                Debug.Log("->MainIng<-\t" + currStep);
                // Steps 0 to 2 and 7 to 8 replay the basic tutorial; steps 3 and 9 highlight the
                // first or second stove instead.
                if (currStep < 3 || ((currStep > 6) && (currStep < 9)))
                {
                    Debug.LogError("!!!\t" + currStep);
                    tutorialManager.GetComponent<TutorialControllerCook>().RunBasicTutorialWithStepID(currStep);
                }
                if (currStep == 3)
                {
                    Debug.Log("Here Highlighting Main Stove");
                    tutorialManager.GetComponent<TutorialControllerCook>().HighLight1stStove();
                }
                else if (currStep == 9)
                {
                        Debug.Log("Here Highlighting Entree Stove");
                        tutorialManager.GetComponent<TutorialControllerCook>().HighLight2ndStove();
                }
            }
        }
    }

    /// <summary>
    /// Spawns this source's item only if the matching DishCounter value is at least 1. It skips the
    /// CanCreate and Movmentchecking checks that a tap goes through.
    /// </summary>
    public void UseItemIfAvailable()
    {

        int MainDish01 = DishCounter.GetMainDishPart01();
        int MainDish02 = DishCounter.GetMainDishPart02();
        int Appetizer01 = DishCounter.GetAppetizerPart01();
        int Appetizer02 = DishCounter.GetAppetizerPart02();
        switch (factoryID)
        {
            // Item 1 uses the main dish part 1 count, 2 the appetizer part 1 count, 3 the main
            // dish part 2 count, and 4 the appetizer part 2 count.
            case 1:
                if (MainDish01 >= 1)
                {
                    placeIngredient();
                }
                else
                {

                }
                break;
            case 2:
                if (Appetizer01 >= 1)
                {
                    placeIngredient();
                }
                else
                {

                }
                break;
            case 3:
                if (MainDish02 >= 1)
                {
                    placeIngredient();
                }
                else
                {

                }
                break;
            case 4:
                if (Appetizer02 >= 1)
                {
                    placeIngredient();
                }
                else
                {

                }
                break;
        }
    }
}
