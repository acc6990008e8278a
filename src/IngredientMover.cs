/*
 * Moves a cooked ingredient from its cooking ware to a serving plate. Pressing the object starts a
 * drag, marks the parent CookingWareHandler_0 empty and stops its sound. Releasing does one of
 * three things: outside the tutorial it discards the ingredient near the trash bin; it places it
 * on the nearest plate within one unit; or it returns it to its start and marks the ware occupied
 * again. Placing replaces the plate's first child with a main or entree product prefab, records
 * factoryID in PlateHandler and updates the MainGameController ingredient counts. As with the
 * other movers, only this object's Movmentchecking flag stays true during a drag, and on tutorial
 * levels a placement advances TutorialControllerCook.
 */
using UnityEngine;

public class IngredientMover : MonoBehaviour
{
    public bool ingredientDragged;
    /// <summary>
    /// Set on a plate drop in range, cleared again if the plate already holds that kind of dish; it
    /// gates the tutorial step.
    /// </summary>
    public bool mealReady;
    private int factoryID;
    /// <summary>
    /// The tag at start. It chooses main or entree plates and is restored after a drop that does
    /// not place, since dragging retags the object to "ingredient".
    /// </summary>
    private string dishTag;
    private string initialTag;
    private GameObject[] plates;
    private Vector3 initialPosition;
    private GameObject trashBin;
    private GameObject tutorialManager;
    public Movmentchecking[] Movmentchecking;

    private RaycastHit hitInfo;
    private Ray ray;
    private Ray emptyRay = new Ray();
    Vector3 _Pos;
    // Use this for initialization
    void Start()
    {
        Init();
    }

    void Init()
    {
        // The first four characters are skipped and the text before any "(" must parse as an int:
        // "Item3(Clone)" gives factoryID 3. Names shorter than four characters or without a number
        // there throw.
        string _nameWithoutPrefix = transform.name.Substring(4);
        string[] _nameParts = _nameWithoutPrefix.Split('(');
        factoryID = int.Parse(_nameParts[0]);
        ingredientDragged = false;
        mealReady = false;
        dishTag = transform.tag;
        initialTag = dishTag;
        initialPosition = transform.position;
        // Only these two tags select plates; with any other tag, plates stays unset.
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
        Movmentchecking = GameObject.FindObjectsOfType<Movmentchecking>();
        // A ray from the pointer is built only on the frame a touch begins or the mouse is
        // pressed.
        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began)
            ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
        else if (Input.GetMouseButtonDown(0))
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        else
            ray = emptyRay;

        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject _object = hitInfo.transform.gameObject;
            // Only the name is compared, not the tag, so objects sharing a name would all start
            // dragging from one press.
            if (_object.name == gameObject.name)
            {
                ingredientDragged = true;
                transform.tag = "ingredient";
                Debug.Log("ingredientDragged: " + ingredientDragged);
                // Lifting the ingredient marks its ware empty immediately, and a drop that does
                // not place sets it back to false.
                gameObject.GetComponentInParent<CookingWareHandler_0>().isCookingWareEmpty = true;

                if (transform.parent.GetComponent<AudioSource>() != null)
                {
                    AudioController.Instance.StopEffect(transform.parent.GetComponent<AudioSource>());
                }
            }
        }

        if (Input.GetMouseButton(0) && ingredientDragged && this.gameObject.GetComponent<Movmentchecking>().check)
        {
            followInputPosition();
            foreach (var g in Movmentchecking)
            {
                g.check = false;
            }
            this.gameObject.GetComponent<Movmentchecking>().check = true;
        }
        // Release is a mouse-up, or no touch while the mouse is not held, so a mouse drag lasts
        // until the button is let go.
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
        if (!tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
        {
            // Within 1 unit of the bin, but not exactly on it, the ingredient is discarded. This
            // check is skipped while a tutorial runs.
            float _distance = Vector3.Distance(trashBin.transform.position, transform.position);
            if (_distance > 0 && _distance <= 1)
            {
                // Indexing is factoryID - 1, so ID 3 updates entry 2: its count drops by one and
                // it may be created again.
                MainGameController.mainIngredientsInfo[factoryID - 1].CurrentCount--;
                MainGameController.mainIngredientsInfo[factoryID - 1].CanCreate = true;

                gameObject.GetComponentInParent<CookingWareHandler_0>().isCookingWareEmpty = true;

                AudioController.Instance.PlayEffect(trashBin.GetComponent<TrashBinController>().deleteSfx);
                // Destroy takes effect at the end of the frame, so the loop below still restores
                // every flag before return.
                Destroy(gameObject);

                foreach (var g in Movmentchecking)
                {
                    g.check = true;
                }

                return;
            }
        }

        float _closestDistance = 100f;
        int _closestPlateIndex = -1;
        // Plates are looked up again at drop time, so plates created after Start are included.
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
            float _distance = Vector3.Distance(plates[i].transform.position, transform.position);
            // Nearest plate within 1 unit: the search starts at 100, and ties go to the later
            // plate.
            if (_closestDistance >= _distance && _distance <= 1)
            {
                _closestPlateIndex = i;
                _closestDistance = _distance;
            }
        }
        // A burned dish is refused through IngredientsCookHandler, which must be on this object,
        // and any failed condition falls to the revert branch at the end.
        if (_closestDistance > 0 && _closestDistance <= 1 && !transform.GetComponent<IngredientsCookHandler>().isDishBurned)
        {
            mealReady = true;
            Debug.Log("mealReady: " + mealReady);
            // ID 3 is the main ingredient. It lands only on a plate whose dish name lacks M and
            // replaces that dish with the M product prefab.
            if (factoryID == 3)
            {
                GameObject _existingItem = plates[_closestPlateIndex].transform.GetChild(0).gameObject;
                if (!_existingItem.name.Contains("M"))
                {
                    Debug.Log("Adding Main Ingredient");
                    gameObject.GetComponentInParent<CookingWareHandler_0>().isCookingWareEmpty = true;

                    GameObject _newDish = Instantiate(Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/M"), _existingItem.transform.position, Quaternion.Euler(90, 180, 0)) as GameObject;

                    _newDish.transform.parent = _existingItem.transform.parent;
                    // The new dish's parent is the plate, so the ID is recorded in that plate's
                    // contents.
                    _newDish.transform.parent.GetComponent<PlateHandler>().deliveryItemsContent.Add(factoryID);
                    MainGameController.mainIngredientsInfo[2].CurrentCount--;
                    MainGameController.mainIngredientsInfo[2].CanCreate = true;
                    Destroy(_existingItem);
                    Destroy(gameObject);
                }
                else
                {
                    // A plate that already holds a main dish sends the ingredient back and marks
                    // its ware occupied again.
                    mealReady = false;
                    transform.tag = initialTag;
                    transform.position = initialPosition;
                    gameObject.GetComponentInParent<CookingWareHandler_0>().isCookingWareEmpty = false;
                }
            }
            else if (factoryID == 4)
            {
                GameObject _existingItem = plates[_closestPlateIndex].transform.GetChild(0).gameObject;
                if (!_existingItem.name.Contains("A"))
                {
                    Debug.Log("Adding Entree Ingredient");
                    gameObject.GetComponentInParent<CookingWareHandler_0>().isCookingWareEmpty = true;

                    GameObject _newDish = Instantiate(Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/A"), _existingItem.transform.position, Quaternion.Euler(90, 180, 0)) as GameObject;
                    _newDish.transform.parent = _existingItem.transform.parent;
                    _newDish.transform.parent.GetComponent<PlateHandler>().deliveryItemsContent.Add(factoryID);
                    MainGameController.mainIngredientsInfo[3].CurrentCount--;
                    MainGameController.mainIngredientsInfo[3].CanCreate = true;
                    Destroy(_existingItem);
                    Destroy(gameObject);
                }
                else
                {
                    mealReady = false;
                    transform.tag = initialTag;
                    transform.position = initialPosition;
                    gameObject.GetComponentInParent<CookingWareHandler_0>().isCookingWareEmpty = false;
                }
            }

            // Tutorial progress follows only a real placement on level 0 or on the dressing unlock
            // level.
            if (mealReady && (LevelsController.selectedLevel == 0 || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel))
            {
                if (tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
                {
                    int _stepID;
                    if (tutorialManager.GetComponent<TutorialControllerCook>().tutorialType == TutorialControllerCook.TutorialType.Tut_Basic)
                    {
                        // The basic tutorial advances first and then reads the new step. Step 4 or
                        // below marks the first dish, step 9 or above marks the second, and 5 to 8
                        // do nothing.
                        tutorialManager.GetComponent<TutorialControllerCook>().PropogateToNextStep();
                        _stepID = tutorialManager.GetComponent<TutorialControllerCook>().stepID;
                        if (_stepID <= 4)
                        {
                            Debug.LogError("2 step:\t" + _stepID);
                            _stepID = 7;
                            tutorialManager.GetComponent<TutorialControllerCook>().Dish1Cooked();
                        }
                        else if (_stepID >= 9)
                        {
                            Debug.LogError("3 step:\t" + _stepID);
                            tutorialManager.GetComponent<TutorialControllerCook>().Dish2Cooked();
                        }
                    }
                    else if (tutorialManager.GetComponent<TutorialControllerCook>().tutorialType == TutorialControllerCook.TutorialType.Tut_Dressing)
                    {
                        int _stepIndex = tutorialManager.GetComponent<TutorialControllerCook>().stepID;

                        // The step is remapped: below 6 adds 3 (4 becomes 7), above 7 jumps to 10,
                        // and 6 or 7 stay. The result is stored and then run.
                        if (_stepIndex < 6)
                        {
                            _stepIndex += 3;
                        }
                        else if (_stepIndex > 7)
                        {
                            _stepIndex = 10;
                        }

                        tutorialManager.GetComponent<TutorialControllerCook>().stepID = _stepIndex;
                        tutorialManager.GetComponent<TutorialControllerCook>().RunBasicTutorialWithStepID(_stepIndex);
                    }
                }
            }


        }
        else
        {
            // No plate in range, or a burned dish: restore the tag and start position and mark the
            // ware occupied, undoing the drag start.
            transform.tag = initialTag;
            transform.position = initialPosition;
            gameObject.GetComponentInParent<CookingWareHandler_0>().isCookingWareEmpty = false;
        }


        // Every release except a trash drop ends here, letting all draggables move again.
        foreach (var g in Movmentchecking)
        {
            g.check = true;
        }
        ingredientDragged = false;
        Debug.Log("ingredientDragged: " + ingredientDragged);
    }

    void followInputPosition()
    {
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f);
        // Follows the pointer directly, with z pinned at -0.5 and no vertical offset.
        transform.position = _Pos;

    }

}
