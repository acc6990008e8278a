/*
 * Places an ingredient from this source into a free placement when the player taps it. Update
 * raycasts on a touch that has just begun or on a mouse press, and a hit on an "ingredient" object
 * with this object's name calls placeIngredient; factories 1 and 2 also need CanCreate and
 * Movmentchecking.check. placeIngredient writes the dish and placement IDs to PlayerPrefs and
 * counts the item against its factory's limit in MainGameController.mainIngredientsInfo. It then
 * spawns the item under the placement and adds the factoryID to that placement's PlateHandler_3.
 * In the bake tutorial it also moves the tutorial to its next step.
 */
using UnityEngine;

public class MainIngredientsHandler_3 : MonoBehaviour
{
    /// <summary>
    /// Indexed by factoryID - 1, e.g. factory 3 spawns element 2.
    /// </summary>
    public GameObject[] ingredientsArray;
    /// <summary>
    /// Factories 1 and 2 fill the first inactive slot; factories 3 and 4 fill the first active slot
    /// whose CookingWareHandler_3 reports it is empty.
    /// </summary>
    public GameObject[] ingredientsPlacement;
    public int factoryID;

    GameObject tutorialManager;

    public AudioSource placementSfx;

    RaycastHit hitInfo;
    Ray ray;
    // Start is called before the first frame update
    void Start()
    {
        tutorialManager = GameObject.FindGameObjectWithTag("tutorialManager");

    }

    // Update is called once per frame
    void Update()
    {
        managePlayerTouch();

    }

    void managePlayerTouch()
    {
        // A touch that has just begun takes priority over the mouse; on any other frame the method
        // returns before the raycast.
        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began)
        {

            ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
        }
        else if (Input.GetMouseButtonDown(0))
        {

            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        }
        else return;


        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject selectedObject = hitInfo.transform.gameObject;
            ///////////////////////////
            if (factoryID == 1 || factoryID == 2)
            {
                // Matching the hit object's name to this object's name makes each handler react
                // only to its own source, even though they share the tag.
                if (selectedObject.tag == "ingredient" && selectedObject.name == gameObject.name)
                {
                    if (MainGameController.mainIngredientsInfo[factoryID - 1].CanCreate && gameObject.GetComponent<Movmentchecking>().check)
                    {
                        Debug.Log("Place Main Ingredient Part1");
                        placeIngredient();
                    }
                }

            }
            else
            {
                if (selectedObject.tag == "ingredient" && selectedObject.name == gameObject.name)
                {

                    Debug.Log("Place Main Ingredient Part1");
                    placeIngredient();
                }
            }
        }
    }

    void placeIngredient()

    {
        // Written before the slot search, so it is stored even when no slot is free and the method
        // returns early.
        PlayerPrefs.SetInt(SharedPreferences.ActiveDishID, factoryID);

        int factoryIndex = factoryID - 1;
        int placementIndex = -1;
        if (factoryID == 1 || factoryID == 2)
        {
            bool canPlaceFlag = false;
            for (int i = 0; i < ingredientsPlacement.Length; i++)
            {
                if (!ingredientsPlacement[i].activeInHierarchy)
                {
                    placementIndex = i;

                    canPlaceFlag = true;

                    break;
                }
            }

            if (!canPlaceFlag)
            {
                return;
            }
        }
        else
        {
            bool canPlaceFlag = false;
            for (int i = 0; i < ingredientsPlacement.Length; i++)
            {
                if (ingredientsPlacement[i].activeInHierarchy && ingredientsPlacement[i].GetComponent<CookingWareHandler_3>().isCookingWareEmpty)
                {
                    canPlaceFlag = true;
                    placementIndex = i;
                    // The cookware is claimed at once, so the next placement picks another one.
                    ingredientsPlacement[i].GetComponent<CookingWareHandler_3>().isCookingWareEmpty = false;
                    break;
                }
            }

            if (!canPlaceFlag)
            {
                return;
            }
        }

        // Counting happens only after a slot was found. Reaching MaxCount turns off CanCreate;
        // with MaxCount 3, the third item does it, and the tap handler then ignores factories 1
        // and 2.
        MainGameController.mainIngredientsInfo[factoryIndex].CurrentCount++;
        int curCnt = MainGameController.mainIngredientsInfo[factoryIndex].CurrentCount;
        int maxCnt = MainGameController.mainIngredientsInfo[factoryIndex].MaxCount;

        if (curCnt >= maxCnt)
        {
            MainGameController.mainIngredientsInfo[factoryIndex].CanCreate = false;
        }


        // Stored before the placement is activated, so an OnEnable reading it sees this placement;
        // the plate's cook handler is enabled later, in an oven, and gets its IDs from PlateHandler_3.
        PlayerPrefs.SetInt(SharedPreferences.ActiveStoveID, placementIndex);

        ingredientsPlacement[placementIndex].SetActive(true);

        if (factoryID == 3 || factoryID == 4)
        {
            // For factories 3 and 4, the cookware's current first child is removed and the new
            // ingredient takes its place.
            Destroy(ingredientsPlacement[placementIndex].transform.GetChild(0).gameObject);
        }
        GameObject ingredientsClone = Instantiate(ingredientsArray[factoryIndex], new Vector3(0f, 0f, 0f), Quaternion.Euler(90, 180, 0));
        ingredientsClone.transform.parent = ingredientsPlacement[placementIndex].transform;
        // The parent's name is put before the clone's name, tying the clone to its slot; factories
        // 3 and 4 overwrite this name below.
        ingredientsClone.name = ingredientsClone.transform.parent.name + "-" + ingredientsClone.name;
        ingredientsClone.transform.localPosition = Vector3.zero;
        ingredientsClone.transform.parent.GetComponent<PlateHandler_3>().deliveryItemsContent.Add(factoryID);

        // Factories 2 and 4 raise the clone by 0.04 and move it 0.1 along local z; factories 1 and
        // 3 stay at the slot's origin.
        if (factoryID == 1 || factoryID == 3)
        {
            ingredientsClone.transform.localPosition = new Vector3(ingredientsClone.transform.localPosition.x, ingredientsClone.transform.localPosition.y, ingredientsClone.transform.localPosition.z);

        }
        else if(factoryID == 2)
        {
            ingredientsClone.transform.localPosition = new Vector3(ingredientsClone.transform.localPosition.x, ingredientsClone.transform.localPosition.y + 0.04f, ingredientsClone.transform.localPosition.z + 0.1f);

        }
        else
        {
            ingredientsClone.transform.localPosition = new Vector3(ingredientsClone.transform.localPosition.x, ingredientsClone.transform.localPosition.y + 0.04f, ingredientsClone.transform.localPosition.z + 0.1f);

        }

        if (factoryID == 3)
        {
            // IngredientsCookHandler_3 reads the names "M" and "A" to pick the cooking upgrade and
            // the cooked prefab (3_C or 4_C).
            ingredientsClone.name = "M";
            ingredientsClone.GetComponentInParent<PlateHandler_3>().enabled = true;
        }
        else if (factoryID == 4)
        {
            ingredientsClone.name = "A";
            ingredientsClone.GetComponentInParent<PlateHandler_3>().enabled = true;
        }

        if (factoryID == 1 || factoryID == 2)
        {
            AudioController.Instance.PlayEffect(placementSfx);
        }

        if (LevelsController.selectedLevel == 0 || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel)
        {
            if (tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
            {
                tutorialManager.GetComponent<TutorialControllerBake>().PropogateToNextStep();

                int stepID = tutorialManager.GetComponent<TutorialControllerBake>().stepID;

                // After advancing, the step is run here only when it is below 4 or between 11 and
                // 13.
                if (stepID < 4 || (stepID > 10 && stepID < 14) )
                {
                    tutorialManager.GetComponent<TutorialControllerBake>().RunBasicTutorialWithStepID(stepID);
                }
            }
        }
    }
}
