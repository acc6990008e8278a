/*
 * Lets the player lift a cooked ingredient out of its cookware and drop it in the trash bin or on
 * a serving plate. Init reads the factory number from the object's name and chooses main or entree
 * plates from its tag. Each Update casts a ray from a new press, starts the drag when the ray hits
 * an object with this name, and follows the pointer while the button is held. On release,
 * checkCorrectIngredientPlacement frees the stock slot for a trashed ingredient, replaces the
 * nearest plate's dish with the cooked prefab and records it, or sends the ingredient back and
 * marks the cookware full.
 */
using UnityEngine;

public class IngredientMover_4 : MonoBehaviour
{
    public bool ingredientDragged;
    public bool mealReady;

    /// <summary>
    /// Parsed from the name; it also indexes MainGameController.mainIngredientsInfo as factoryID -
    /// 1.
    /// </summary>
    int factoryID;

    string dishTag;
    string initialTag;

    /// <summary>
    /// Stays null if the tag is neither ingredient tag; it is fetched again at each drop, so plates
    /// added since Init count.
    /// </summary>
    GameObject[] plates;

    Vector3 initialPosition;

    GameObject trashBin;
    GameObject tutorialManager;

    public Movmentchecking[] Movmentchecking;
    private Vector3 _Pos;

    RaycastHit hitInfo;
    Ray ray = new Ray();
    Ray emptyRay = new Ray();

    // Use this for initialization
    void Start()
    {
        Init();
    }

    void Init()
    {
        // Skips four characters and reads up to "(", so a name whose fifth character onward is
        // "3(Clone)" gives factoryID 3; a non-numeric part throws here.
        string nameWithoutPrefix = transform.name.Substring(4);
        string[] splitName = nameWithoutPrefix.Split('(');
        factoryID = int.Parse(splitName[0]);
        ingredientDragged = false;
        mealReady = false;

        // Saved before a drag changes transform.tag to "ingredient", and restored when the
        // ingredient goes back.
        dishTag = transform.tag;
        initialTag = dishTag;
        initialPosition = transform.position;

        if (dishTag == "ingredient-main")
        {
            plates = GameObject.FindGameObjectsWithTag("servingPlate-main");
        }
        else if (dishTag == "ingredient-antree")
        {
            plates = GameObject.FindGameObjectsWithTag("servingPlate-antree");
        }

        trashBin = GameObject.FindGameObjectWithTag("trashbin");

        tutorialManager = GameObject.FindGameObjectWithTag("tutorialManager");
    }

    // Update is called once per frame
    void Update()
    {
        Movmentchecking = FindObjectsOfType<Movmentchecking>();

        // A ray is built only on the frame a touch begins or the mouse is pressed; other frames
        // cast emptyRay.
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
            ray = emptyRay;
        }

        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject objectHit = hitInfo.transform.gameObject;

            // Matched by name alone, with no tag check.
            if (objectHit.name == this.gameObject.name)
            {
                ingredientDragged = true;
                transform.tag = "ingredient";

                Debug.Log("ingredientDragged: " + ingredientDragged);

                // Lifting marks the cookware empty and stops its sound if it has an AudioSource. A
                // return sets it full again, so CookingWareHandler_4 plays its sound again.
                this.gameObject.GetComponentInParent<CookingWareHandler_4>().isCookingWareEmpty = true;

                if (this.transform.parent.GetComponent<AudioSource>() != null)
                {
                    AudioController.Instance.StopEffect(this.transform.parent.GetComponent<AudioSource>());
                }
            }
        }


        // While this ingredient follows the pointer, every other Movmentchecking is cleared so
        // only it can move.
        if (Input.GetMouseButton(0) && ingredientDragged && this.gameObject.GetComponent<Movmentchecking>().check)
        {
            followInputPosition();
            foreach (Movmentchecking mov in Movmentchecking)
            {
                mov.check = false;
            }
            this.gameObject.GetComponent<Movmentchecking>().check = true;
        }

        if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0) && Input.touches.Length < 1)
        {
            if (ingredientDragged)
            {
                checkCorrectIngredientPlacement();
            }
        }
    }

    void checkCorrectIngredientPlacement()
    {
        // The trash bin works only outside the tutorial.
        if (!tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
        {
            float distanceToTrash = Vector3.Distance(trashBin.transform.position, transform.position);
            if (distanceToTrash > 0 && distanceToTrash <= 1)
            {
                // factoryID is 1-based: factoryID 3 frees entry 2 and lets another ingredient of
                // that kind be created.
                MainGameController.mainIngredientsInfo[factoryID - 1].CurrentCount--;
                MainGameController.mainIngredientsInfo[factoryID - 1].CanCreate = true;

                transform.GetComponentInParent<CookingWareHandler_4>().isCookingWareEmpty = true;

                AudioController.Instance.PlayEffect(trashBin.GetComponent<TrashBinController>().deleteSfx);
                Destroy(this.gameObject);
                foreach (Movmentchecking mov in Movmentchecking)
                {
                    mov.check = true;
                }

                // Returns so the plate logic below is skipped for a trashed ingredient.
                return;
            }
        }

        // The closest plate within 1 unit wins; minDistance stays at 100 when none is that close.
        float minDistance = 100;
        int indexOfObjectClose = -1;

        if (dishTag == "ingredient-main")
        {
            plates = GameObject.FindGameObjectsWithTag("servingPlate-main");
        }
        else if (dishTag == "ingredient-antree")
        {
            plates = GameObject.FindGameObjectsWithTag("servingPlate-antree");
        }

        for (int i = 0; i < plates.Length; i++)
        {
            float distanceToTarget = Vector3.Distance(plates[i].transform.position, transform.position);
            if (minDistance >= distanceToTarget && distanceToTarget <= 1)
            {
                indexOfObjectClose = i;
                minDistance = distanceToTarget;
            }
        }

        // A burned dish never reaches a plate; it can only be trashed or go back.
        if (minDistance > 0 && minDistance <= 1 && !transform.GetComponent<IngredientsCookHandler_4>().isDishBurned)
        {
            mealReady = true;
            Debug.Log("mealReady: " + mealReady);

            // Main ingredient: the plate's first child must not already contain "M". It is
            // replaced by the M prefab, the plate records 3, and stock entry 2 is freed.
            if (factoryID == 3)
            {
                GameObject dish = plates[indexOfObjectClose].transform.GetChild(0).gameObject;
                if (!dish.name.Contains("M"))
                {
                    print("Adding Main Ingredient");
                    this.gameObject.GetComponentInParent<CookingWareHandler_4>().isCookingWareEmpty = true;

                    GameObject clone = Instantiate(Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/M"), dish.transform.position, Quaternion.Euler(90, 180, 0)) as GameObject;
                    clone.transform.parent = dish.transform.parent;
                    clone.transform.parent.GetComponent<PlateHandler_4>().deliveryItemsContent.Add(factoryID);

                    MainGameController.mainIngredientsInfo[2].CurrentCount--; //Main dish
                    MainGameController.mainIngredientsInfo[2].CanCreate = true;

                    // With both the old dish and this ingredient destroyed, the clone remains as
                    // the plate's content.
                    Destroy(dish);
                    Destroy(gameObject);
                }
                else
                {
                    // The plate already holds a main dish, so the ingredient goes back to the
                    // cookware, which is marked full again.
                    transform.tag = initialTag;
                    transform.position = initialPosition;

                    this.gameObject.GetComponentInParent<CookingWareHandler_4>().isCookingWareEmpty = false;
                    mealReady = false;
                }
            }
            else if (factoryID == 4)
            {
                // Entree ingredient: the same steps with "A", recording 4 and freeing stock entry
                // 3.
                GameObject dish = plates[indexOfObjectClose].transform.GetChild(0).gameObject;
                if (!dish.name.Contains("A"))
                {
                    print("Adding Entree Ingredient");
                    this.gameObject.GetComponentInParent<CookingWareHandler_4>().isCookingWareEmpty = true;

                    GameObject clone = Instantiate(Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/A"), dish.transform.position, Quaternion.Euler(90, 180, 0)) as GameObject;
                    clone.transform.parent = dish.transform.parent;
                    clone.transform.parent.GetComponent<PlateHandler_4>().deliveryItemsContent.Add(factoryID);

                    MainGameController.mainIngredientsInfo[3].CurrentCount--; // Entree for creating clones
                    MainGameController.mainIngredientsInfo[3].CanCreate = true;

                    Destroy(dish);
                    Destroy(gameObject);
                }
                else
                {
                    transform.tag = initialTag;
                    transform.position = initialPosition;

                    this.gameObject.GetComponentInParent<CookingWareHandler_4>().isCookingWareEmpty = false;
                    mealReady = false;
                }

            }

        // Tutorial progress runs only on level 0 or the dressing-unlock level, inside a successful
        // plate drop, unless the food went back.
        if(mealReady && (LevelsController.selectedLevel == 0 || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel))
        {
            // In the traditional tutorial the step advances first; then a step of 4 or less
            // reports the first dish cooked, and 9 or more the second.
            if (tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive && tutorialManager.GetComponent<TutorialControllerCook>().tutorialType == TutorialControllerCook.TutorialType.TRADITIONAL)
                {
                    tutorialManager.GetComponent<TutorialControllerCook>().PropogateToNextStep();
                    int currentStep = tutorialManager.GetComponent<TutorialControllerCook>().stepID;
                    if (currentStep <= 4)
                    {
                        currentStep = 7;
                        tutorialManager.GetComponent<TutorialControllerCook>().Dish1Cooked();
                    }
                    else if (currentStep >= 9)
                    {
                        tutorialManager.GetComponent<TutorialControllerCook>().Dish2Cooked();
                    }
                }
            }

        }
        else
        {
            // No plate within 1 unit (exactly 0 counts as none), or a burned dish: the ingredient
            // returns to its cookware with its original tag.
            transform.tag = initialTag;
            transform.position = initialPosition;

            this.gameObject.GetComponentInParent<CookingWareHandler_4>().isCookingWareEmpty = false;
        }

        // Every drop unlocks all dragging again.
        foreach (Movmentchecking mov in Movmentchecking)
        {
            mov.check = true;
        }
        ingredientDragged = false;
        Debug.Log("ingredientDragged: " + ingredientDragged);
    }

    void followInputPosition()
    {
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // z is pinned at -0.5, the same depth the drink and dressing movers use.
        _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f);
        transform.position = _Pos;
    }
}
