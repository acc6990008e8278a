/*
 * Lets the player drag a cooked dish out of its cooking ware and drop it on a serving plate or,
 * outside the tutorial, on the trash bin. Update casts a ray on each new touch or click and starts
 * a drag when it hits an object with this object's name, then follows the pointer while the button
 * is held and the shared Movmentchecking lock allows it. On release
 * checkCorrectIngredientPlacement discards the dish, places it on the nearest matching plate, or
 * sends it back to its start. Placing or discarding decrements a stock count in
 * MainGameController.mainIngredientsInfo, and each outcome updates the parent
 * CookingWareHandler_2's empty flag.
 */
using UnityEngine;

/// <summary>
/// Script to manage the ingredients movment
/// </summary>
public class IngredientMover_2: MonoBehaviour
{
    #region PUBLIC_VARS
    /// <summary>
    /// Set by a press that hits this object and cleared at the end of every drop that is not a
    /// discard.
    /// </summary>
    public bool ingredientDragged;                  //Check if the ingredient is dragged
    /// <summary>
    /// Set when an unburned dish is dropped in range of a plate and cleared again if the plate
    /// already holds that kind of dish; it gates the tutorial step.
    /// </summary>
    public bool mealReady;                          //Check if the meal is ready to be delivered

    #endregion

    #region PRIVATE_VARS
    private int factoryID;                          //ID of the current ingredient
    private bool changeMaterial;                    //Flag to check and change the material
    private string dishTag;                         //Tag of the dish
    private string initialTag;                      //To Hold Initial Tag
    private GameObject[] plates;                    //To Hold Serving Plates Object
    private Vector3 initialPosition;                //To hold Initial Position
    private GameObject trashBin;                    //To hold TrashBin Object
    private GameObject tutorialManager;             //To Hold Tutorial Manager
    public Movmentchecking[] Movmentchecking;       //To Hold MovementChecking script along with check flag
    private Material originalMealMaterial;          //To hold Original/Initial Material of Ingredient
    private Material movementMealMaterial;         //To hold Material on Movement
    private Vector3 originalScale;                  //To hold current/inittial scale of ingredient
    private Vector3 movementScale;                  //To hold the Scale on Movement
    private RaycastHit hitInfo;                     //Hit Variable for raycast hit
    private Ray ray;                                //Raycast from camera
    private Ray emptyRay = new Ray();
    private Vector3 _Pos;                           //to hold the position of the object
    #endregion

    #region UNITY_CALLBACKS
    void Start()
    {
        Init();
    }//Start()
    #endregion

    #region CUSTOM_FUNCTIONS

    /// <summary>
    /// Method to Initialize
    /// </summary>
    private void Init()
    {
        // The first four characters of the name are dropped and the rest is cut at the first '(',
        // so a name whose fifth character onward reads "3(Clone)" gives factoryID 3. That text
        // must parse as an int.
        string _nameWithoutPrefix = this.transform.name.Substring(4);
        string[] _nameParts = _nameWithoutPrefix.Split('(');
        factoryID = int.Parse(_nameParts[0]);
        ingredientDragged = false;
        mealReady = false;
        changeMaterial = false;
        // The starting tag decides which plates the dish may go on, and it is kept so it can be
        // restored, because a press changes the tag to "ingredient".
        dishTag = transform.tag;
        initialTag = dishTag;
        initialPosition = transform.position;
        originalMealMaterial = GetComponent<Renderer>().material;
        originalScale = this.transform.localScale;
        if (factoryID == 4)
        {
            movementMealMaterial = Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/A-Mat-2") as Material;
            movementScale = new Vector3(0.1f, 0.25f, 0.125f);
        }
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
    }//Init()


    void Update()
    {
        Movmentchecking = FindObjectsOfType<Movmentchecking>();
        // Only a touch that has just begun or a mouse button pressed this frame builds a ray from
        // the pointer; other frames cast emptyRay instead.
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
            GameObject TouchedObject = hitInfo.transform.gameObject;
            // The hit is matched by name only, not by tag.
            if (TouchedObject.name == this.gameObject.name)
            {
                ingredientDragged = true;
                transform.tag = "ingredient";
                Debug.Log("ingredientDragged: " + ingredientDragged);
                // Lifting the dish marks the cooking ware empty at once; every drop that sends the
                // dish back sets it to false again.
                this.gameObject.GetComponentInParent<CookingWareHandler_2>().isCookingWareEmpty = true;

                // A looping sound on the parent cooking ware, if it has an AudioSource, is stopped
                // when the dish is lifted.
                if (transform.parent.GetComponent<AudioSource>() != null)
                {
                    AudioController.Instance.StopEffect(transform.parent.GetComponent<AudioSource>());
                }
            }
        }
        if (Input.GetMouseButton(0) && ingredientDragged == true)
        {
            // Only an object whose own flag is still true may move: it clears every flag and then
            // sets its own back, so other draggables stay still until the drop restores them.
            if (this.gameObject.GetComponent<Movmentchecking>().check == true)
            {
                followInputPosition();
                foreach (Movmentchecking mvt in Movmentchecking)
                {
                    mvt.check = false;
                }
                this.gameObject.GetComponent<Movmentchecking>().check = true;
            }
        }
        if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0) && Input.touches.Length < 1)
        {
            if (ingredientDragged == true)
            {
                checkCorrectIngredientPlacement();
            }
        }
    }//Update()

    /// <summary>
    /// Method to check if the ingredient is dropped over Proper Serving Plae
    /// </summary>
    private void checkCorrectIngredientPlacement()
    {
        // The bin is checked only outside the tutorial; during it, a drop near the bin goes on to
        // the plate check.
        if (tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive == false)
        {
            float distFromBin = Vector3.Distance(trashBin.transform.position, this.transform.position);
            // A drop within 1 unit of the bin, at a distance above 0, discards the dish. The stock
            // entry at factoryID - 1 is decremented and marked creatable, so ID 4 uses entry 3.
            // The method then returns early, skipping the reset at its end.
            if (distFromBin > 0 && distFromBin <= 1)
            {
                MainGameController.mainIngredientsInfo[factoryID - 1].CurrentCount--;
                MainGameController.mainIngredientsInfo[factoryID - 1].CanCreate = true;
                this.gameObject.GetComponentInParent<CookingWareHandler_2>().isCookingWareEmpty = true;
                if (factoryID == 4)
                {
                    // For the entree the parent's first child is hidden as well.
                    this.transform.parent.transform.GetChild(0).gameObject.SetActive(false);
                }
                AudioController.Instance.PlayEffect(trashBin.GetComponent<TrashBinController>().deleteSfx);
                Destroy(this.gameObject);
                foreach (Movmentchecking mvt in Movmentchecking)
                {
                    mvt.check = true;
                }
                return;
            }
        }
        float closestDistance = 100;
        int closestServingID = -1;
        // Plates are fetched again at each drop, so the search covers the plates present now
        // rather than those found in Init.
        if (dishTag == "ingredient-main")
        {
            plates = GameObject.FindGameObjectsWithTag("servingPlate-main");
        }
        else if (dishTag == "ingredient-antree")
        {
            plates = GameObject.FindGameObjectsWithTag("servingPlate-antree");
        }
        // Nearest plate within 1 unit; the later plate wins a tie because of >=. With none in
        // range closestDistance stays 100 and the dish is sent back.
        for (int i = 0; i < plates.Length; i++)
        {
            float currDist = Vector3.Distance(plates[i].transform.position, transform.position);
            if (closestDistance >= currDist && currDist <= 1)
            {
                closestServingID = i;
                closestDistance = currDist;

            }
        }
        if (closestDistance > 0 && closestDistance <= 1)
        {
            // A burned dish is never placed: it returns to its start and the cooking ware is
            // marked occupied again.
            if (GetComponent<IngredientsCookHandler_2>().isDishBurned == false)
            {
                mealReady = true;
                Debug.Log("mealReady: " + mealReady);
                // Main dish (ID 3): placed only if the plate's first child has no M. The M prefab
                // replaces that child, 3 is added to the plate's delivery list and stock entry 2
                // is decremented. Otherwise the dish goes back and mealReady is cleared.
                if (factoryID == 3)   //Main Dish
                {
                    GameObject cookElement = plates[closestServingID].transform.GetChild(0).gameObject;
                    if (!cookElement.name.Contains("M"))              //Contains M means MainDish Added, Here Condition is that only one MainDish Can Be Present
                    {
                        Debug.Log("Adding Main Ingredient");
                        this.gameObject.GetComponentInParent<CookingWareHandler_2>().isCookingWareEmpty = true;
                        GameObject newDish = Instantiate(Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/M"),
                            cookElement.transform.position, Quaternion.Euler(90, 180, 0)) as GameObject;
                        newDish.transform.parent = cookElement.transform.parent;
                        newDish.transform.parent.GetComponent<PlateHandler_2>().deliveryItemsContent.Add(factoryID);
                        MainGameController.mainIngredientsInfo[2].CurrentCount--;
                        MainGameController.mainIngredientsInfo[2].CanCreate = true;
                        Destroy(cookElement);
                        Destroy(this.gameObject);
                    }
                    else
                    {
                        transform.tag = initialTag;
                        transform.position = initialPosition;
                        this.gameObject.GetComponentInParent<CookingWareHandler_2>().isCookingWareEmpty = false;
                        mealReady = false;
                    }
                }
                else if (factoryID == 4)  //Antree Dish
                {
                    // Entree (ID 4): the same steps with the A prefab and stock entry 3, plus
                    // hiding the cooking ware's first child.
                    GameObject cookElement = plates[closestServingID].transform.GetChild(0).gameObject;
                    if (!cookElement.name.Contains("A"))              //Contains A means Entree Dish Added, Here Condition is that only one Entree Dish Can Be Present
                    {
                        Debug.Log("Adding Entree Ingredient");
                        this.gameObject.GetComponentInParent<CookingWareHandler_2>().isCookingWareEmpty = true;
                        GameObject newDish = Instantiate(Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/A"),
                            cookElement.transform.position, Quaternion.Euler(90, 180, 0)) as GameObject;
                        newDish.transform.parent = cookElement.transform.parent;
                        newDish.transform.parent.GetComponent<PlateHandler_2>().deliveryItemsContent.Add(factoryID);
                        MainGameController.mainIngredientsInfo[3].CurrentCount--;
                        MainGameController.mainIngredientsInfo[3].CanCreate = true;
                        this.transform.parent.transform.GetChild(0).gameObject.SetActive(false);
                        Destroy(cookElement);
                        Destroy(this.gameObject);
                    }
                    else
                    {
                        transform.tag = initialTag;
                        transform.position = initialPosition;
                        this.gameObject.GetComponentInParent<CookingWareHandler_2>().isCookingWareEmpty = false;
                        mealReady = false;
                    }
                }
                // The tutorial advances on a drop of an unburned dish onto a plate, but not on a
                // drop that was turned back because the plate already had that dish.
                if (mealReady && (LevelsController.selectedLevel == 0 || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel))
                {
                    //Check for tutorial
                    if (tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
                    {
                        // Only dialog tutorials react. The step is advanced first and then read: 4
                        // or lower calls Dish1Cooked, 9 or higher calls Dish2Cooked, and 5 to 8 do
                        // nothing more.
                        if (tutorialManager.GetComponent<TutorialControllerCook>().tutorialType == TutorialControllerCook.TutorialType.Tut_Dialog)
                        {
                            tutorialManager.GetComponent<TutorialControllerCook>().PropogateToNextStep();
                            int step = tutorialManager.GetComponent<TutorialControllerCook>().stepID;
                            Debug.LogError("1 step:\t" + step);
                            if (step <= 4)
                            {
                                Debug.LogError("2 step:\t" + step);
                                step = 7;
                                tutorialManager.GetComponent<TutorialControllerCook>().Dish1Cooked();
                            }
                            else if (step >= 9)
                            {
                                Debug.LogError("3 step:\t" + step);
                                tutorialManager.GetComponent<TutorialControllerCook>().Dish2Cooked();
                            }
                        }
                    }
                }
            }
            else
            {
                transform.tag = initialTag;
                transform.position = initialPosition;
                this.gameObject.GetComponentInParent<CookingWareHandler_2>().isCookingWareEmpty = false;
            }
        }
        else
        {
            // No plate within 1 unit: the tag is restored, the dish returns to its start and the
            // cooking ware is marked occupied.
            transform.tag = initialTag;
            transform.position = initialPosition;
            this.gameObject.GetComponentInParent<CookingWareHandler_2>().isCookingWareEmpty = false;
        }
        // Runs after every outcome except the bin discard. This includes placement, because
        // Destroy only removes the object at the end of the frame.
        ingredientDragged = false;
        foreach (Movmentchecking mvt in Movmentchecking)
        {
            mvt.check = true;
        }
        Debug.Log("ingredientDragged: " + ingredientDragged);
    }//checkCorrectIngredientPlacement()

    /// <summary>
    /// Method to follow the position
    /// </summary>
    private void followInputPosition()
    {
        // The screen point is mapped to world space and z is fixed at -0.5, so only x and y follow
        // the pointer.
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f);
        transform.position = _Pos;
    }//followInputPosition()
    #endregion
}//Class
