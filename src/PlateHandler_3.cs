/*
 * Moves a serving plate by drag and drop between its home spot, a set of dish ovens, a trash bin
 * and nearby customers, and updates the shared ingredient counts when a dish leaves play. On the
 * frame a press starts, managePlayerTouch raycasts to pick the plate. While the press is held, the
 * plate follows the pointer. On release, placeServingPlate chooses a result from where the plate
 * lies and from isMealCooked. A drop on a customer only starts a delivery. Update then polls that
 * customer's correct and incorrect flags each frame, settles the outcome and clears the flag. The
 * Movmentchecking components act as a shared lock, so only one draggable object moves at a time.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlateHandler_3 : MonoBehaviour
{
    /// <summary>
    /// Chooses the branch of placeServingPlate: false means a drop looks for an empty oven, true
    /// means a drop looks for a customer. It is cleared after a correct serve and when the dish is
    /// thrown away.
    /// </summary>
    public bool isMealCooked;
    /// <summary>
    /// Set when a press hits this plate and cleared after each drop; while it is true, releasing
    /// the button runs placeServingPlate.
    /// </summary>
    public bool plateDragged;
    /// <summary>
    /// False while the dish sits in an oven slot; on a drop away from home it decides between
    /// snapping back to ovenPosition and returning home.
    /// </summary>
    public bool isMealOutOfOven;
    /// <summary>
    /// Candidate oven slots. Only active slots whose CookingWareHandler_3 reports empty can take
    /// the plate.
    /// </summary>
    public GameObject[] dishOvens;

    /// <summary>
    /// Set after a drop on a customer, so Update keeps polling that customer's verdict until one of
    /// its flags becomes true.
    /// </summary>
    private bool checkServeStatus;
    /// <summary>
    /// The tag to restore after each drop. While dragged, the plate carries the "servingPlate" tag
    /// instead.
    /// </summary>
    private string initialTag;
    /// <summary>
    /// Passed to CustomerController.receiveOrder on delivery. It is cleared only after a correct
    /// serve or when the dish is thrown away, so after a wrong serve it keeps its contents.
    /// </summary>
    public List<int> deliveryItemsContent = new List<int>();
    private Vector3 initialPosition;
    /// <summary>
    /// The snapped slot position recorded on the last oven placement. Some drops return the plate
    /// here instead of home.
    /// </summary>
    private Vector3 ovenPosition;
    private GameObject servedCustomer;
    private GameObject trashbin;
    /// <summary>
    /// The oven slot that holds or last held this plate. Its empty flag and its audio are released
    /// when the dish leaves.
    /// </summary>
    private GameObject dishOvenSelected;
    private GameObject tutorialManager;
    private Vector3 scaleReferenceVector;

    private Ray emptyRay = new Ray();

    /// <summary>
    /// Refilled every frame in Update, so objects created later also take part in the
    /// one-drag-at-a-time lock.
    /// </summary>
    public Movmentchecking[] Movmentchecking;

    // Start is called before the first frame update
    void Start()
    {
        isMealCooked = false;

        servedCustomer = null;
        checkServeStatus = false;

        initialTag = gameObject.tag;

        plateDragged = false;

        initialPosition = transform.position;
        trashbin = GameObject.FindGameObjectWithTag("trashbin");

        tutorialManager = GameObject.FindGameObjectWithTag("tutorialManager");

        scaleReferenceVector = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        Movmentchecking = FindObjectsOfType<Movmentchecking>();
        managePlayerTouch();

        // A correct serve removes the dish for good: the child is destroyed, the plate returns
        // home hidden and its cookware is marked empty for the next dish.
        if (checkServeStatus && servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasMainOrderCorrect)
        {
            Debug.LogError("--> CORRECT");
            checkServeStatus = false;
            servedCustomer.GetComponent<CustomerController>().wasMainOrderCorrect = false;

            deliveryItemsContent.Clear();

            GameObject child = transform.GetChild(0).gameObject;
            string ingredientID = child.name;
            Debug.Log("ingredientID: " + ingredientID);
            // The dish child's name picks which pair of ingredient slots to free. A name
            // containing "M" frees entries 0 and 2; otherwise one containing "A" frees entries 1
            // and 3. A name with both letters counts as "M".
            if (ingredientID.Contains("M"))
            {
                MainGameController.mainIngredientsInfo[0].CurrentCount -= 1;
                MainGameController.mainIngredientsInfo[2].CurrentCount -= 1;

                MainGameController.mainIngredientsInfo[0].CanCreate = true;
                MainGameController.mainIngredientsInfo[2].CanCreate = true;
            }
            else if (ingredientID.Contains("A"))
            {
                MainGameController.mainIngredientsInfo[1].CurrentCount -= 1;
                MainGameController.mainIngredientsInfo[3].CurrentCount -= 1;

                MainGameController.mainIngredientsInfo[1].CanCreate = true;
                MainGameController.mainIngredientsInfo[3].CanCreate = true;
            }

            Destroy(child);

            isMealCooked = false;
            servedCustomer = null;
            resetPosition();
            transform.gameObject.SetActive(false);
            transform.GetComponent<CookingWareHandler_3>().isCookingWareEmpty = true;
            transform.GetComponent<Renderer>().material.color = Color.white;
        }
        // A wrong serve keeps the dish: the plate goes back home and is enabled again, so it can
        // be dragged to another customer.
        if (checkServeStatus && servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasMainOrderInCorrect)
        {
            Debug.LogError("--> InnnCORRECT");
            checkServeStatus = false;
            servedCustomer.GetComponent<CustomerController>().wasMainOrderInCorrect = false;

            servedCustomer = null;
            transform.GetComponent<PlateHandler_3>().enabled = true;
            resetPosition();

        }
    }

    void managePlayerTouch()
    {
        // Picking starts only on the frame the touch or the mouse goes down; other frames use a
        // default ray.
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

        // Runs on every frame, but only a ray built from a new press hits this plate.
        if (Physics.Raycast(ray, out hitInfo))
        {

            GameObject pickedItem = hitInfo.transform.gameObject;

            // The hit object is matched by name rather than by reference, so the plate's name must
            // be unique among objects tagged this way.
            if (pickedItem.tag.Contains("servingPlate") && pickedItem.name == gameObject.name)
            {
                gameObject.tag = "servingPlate";

                if (dishOvenSelected != null)
                {
                    // Lifting the plate silences the oven slot it came from.
                    AudioController.Instance.StopEffect(dishOvenSelected.GetComponent<AudioSource>());
                }

                plateDragged = true;
            }
        }

        // The drag moves the plate only while this object still holds the lock. The plate then
        // takes the lock for itself by clearing every other object's check and setting its own
        // again.
        if (Input.GetMouseButton(0) && plateDragged && gameObject.GetComponent<Movmentchecking>().check == true)
        {
            followInputPosition();
            foreach (var item in Movmentchecking)
            {
                item.check = false;
            }
            gameObject.GetComponent<Movmentchecking>().check = true;
        }

        // The && binds tighter than ||, so the drop runs on the mouse-up frame or on any frame
        // with no button held and no touch.
        if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0) && Input.touches.Length < 1)
        {
            if (plateDragged)
            {
                placeServingPlate();
            }
        }
    }


    void placeServingPlate()
    {
        GameObject[] customers = GameObject.FindGameObjectsWithTag("customer");
        // The drop counts as over the bin when the distance is above 0 and at most 1 unit. An
        // exact 0 is not treated as a bin drop.
        float distanceObjectTrashBin = Vector3.Distance(trashbin.transform.position, transform.position);

        //Delete Product if it comes into contact with TrashBin
        if (distanceObjectTrashBin > 0f && distanceObjectTrashBin <= 1f)
        {
            GameObject child = transform.GetChild(0).gameObject;
            string ingredientID = child.name;
            Debug.Log("ingredientID: " + ingredientID);
            // Only a dish child with "M" or "A" in its name is discarded. Any other child just
            // sends the plate home.
            if (ingredientID.Contains("M") || ingredientID.Contains("A"))
            {
                deliveryItemsContent.Clear();

                if (ingredientID.Contains("M"))
                {
                    MainGameController.mainIngredientsInfo[0].CurrentCount -= 1;
                    MainGameController.mainIngredientsInfo[2].CurrentCount -= 1;

                    MainGameController.mainIngredientsInfo[0].CanCreate = true;
                    MainGameController.mainIngredientsInfo[2].CanCreate = true;
                }
                else
                {
                    MainGameController.mainIngredientsInfo[1].CurrentCount -= 1;
                    MainGameController.mainIngredientsInfo[3].CurrentCount -= 1;

                    MainGameController.mainIngredientsInfo[1].CanCreate = true;
                    MainGameController.mainIngredientsInfo[3].CanCreate = true;
                }
                Destroy(child);
                resetPosition();
                // Discarding also disables this handler and the cook handler and hides the plate.
                // The plate needs its components enabled again, as Update does after a wrong
                // serve, before it can be dragged.
                transform.GetComponent<CookingWareHandler_3>().isCookingWareEmpty = true;
                AudioController.Instance.PlayEffect(trashbin.GetComponent<TrashBinController>().deleteSfx);

                transform.GetComponent<IngredientsCookHandler_3>().StopRunTimerCoRoutine();
                transform.GetComponent<IngredientsCookHandler_3>().enabled = false;
                transform.GetComponent<PlateHandler_3>().enabled = false;
                if (dishOvenSelected != null)
                {
                    dishOvenSelected.transform.GetComponent<CookingWareHandler_3>().isCookingWareEmpty = true;
                }
                transform.gameObject.SetActive(false);
                transform.GetComponent<Renderer>().material.color = Color.white;
                gameObject.tag = initialTag;

                plateDragged = false;
                foreach (var item in Movmentchecking)
                {
                    item.check = true;
                }
                isMealCooked = false;
                isMealOutOfOven = true;
                Debug.Log("Product thrown in bin.");
            }
            else
            {
                resetPosition();
                gameObject.tag = initialTag;
                isMealOutOfOven = true;
                plateDragged = false;
                foreach (var item in Movmentchecking)
                {
                    item.check = true;
                }
            }

            // A burned dish dropped in the bin also frees the oven slot it came from, in either
            // branch above.
            if (dishOvenSelected != null && transform.GetComponent<IngredientsCookHandler_3>().isDishBurned)
            {
                dishOvenSelected.transform.GetComponent<CookingWareHandler_3>().isCookingWareEmpty = true;
            }
            return;
        }

        // This branch applies only to a cooked dish. Whether the dish is burned decides whether it
        // can be served at all.
        if (isMealCooked)
        {
            if (!transform.GetComponent<IngredientsCookHandler_3>().isDishBurned)
            {
                if (customers.Length < 1)
                {
                    Debug.Log("No customer");
                    resetPosition();
                    gameObject.tag = initialTag;
                    plateDragged = false;
                    foreach (var item in Movmentchecking)
                    {
                        item.check = true;
                    }
                    // During an active tutorial the code falls through with no customers. The loop
                    // below then finds no target and the not-delivered branch runs.
                    if (!tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
                    {
                        return;
                    }
                }

                bool isServedCheck = false;
                GameObject targetCustomer = null;
                // When several customers are close enough, the last one in the array wins.
                for (int i = 0; i < customers.Length; i++)
                {

                    if (customers[i].GetComponent<CustomerController>().isCloseEnoughToDelivery)
                    {
                        targetCustomer = customers[i];
                        isServedCheck = true;
                    }
                }

                if (isServedCheck)
                {
                    Debug.Log("Delivered to customer");

                    gameObject.tag = initialTag;

                    // The plate stays where it was dropped. Update finishes the delivery once the
                    // customer sets a verdict flag.
                    servedCustomer = targetCustomer;
                    checkServeStatus = true;
                    targetCustomer.GetComponent<CustomerController>().receiveOrder(deliveryItemsContent);

                    isMealOutOfOven = true;

                    // The oven slot is freed as soon as the dish is handed over, before the
                    // verdict arrives.
                    dishOvenSelected.transform.GetComponent<CookingWareHandler_3>().isCookingWareEmpty = true;
                    transform.GetComponent<IngredientsCookHandler_3>().StopRunTimerCoRoutine();
                    transform.GetComponent<IngredientsCookHandler_3>().enabled = false;
                }
                else
                {
                    Debug.Log("Not delivered to customer");
                    gameObject.tag = initialTag;

                    float distanceToHome = Vector3.Distance(transform.position, initialPosition);

                    // A drop within 1 unit of home puts the dish back on the plate's home spot.
                    // This frees the oven and stops cooking even though the dish is not served.
                    if (distanceToHome <= 1f)
                    {
                        isMealOutOfOven = true;
                        dishOvenSelected.transform.GetComponent<CookingWareHandler_3>().isCookingWareEmpty = true;
                        AudioController.Instance.StopEffect(dishOvenSelected.GetComponent<AudioSource>());
                        transform.GetComponent<IngredientsCookHandler_3>().StopRunTimerCoRoutine();
                        transform.GetComponent<IngredientsCookHandler_3>().enabled = false;
                        resetPosition();

                        if (LevelsController.selectedLevel == 0 || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel)
                        {
                            if (tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
                            {
                                // Maps the tutorial step: below 9 becomes 11, above 11 becomes 3,
                                // and 9 to 11 stay as they are. For example, step 5 becomes 11 and
                                // triggers Dish1Cooked. Step 14 becomes 3 and triggers Dish2Cooked
                                // and the next step. Step 10 triggers neither call.
                                int backToStepID = tutorialManager.GetComponent<TutorialControllerBake>().stepID;
                                if (backToStepID < 9)
                                {
                                    backToStepID = 11;
                                }
                                else if (backToStepID > 11)
                                {
                                    backToStepID = 3;
                                }

                                tutorialManager.GetComponent<TutorialControllerBake>().stepID = backToStepID;
                                if (tutorialManager.GetComponent<TutorialControllerBake>().tutorialType == TutorialControllerBake.TutorialType.Tut_Bake)
                                {
                                    if (backToStepID == 11)
                                    {
                                        tutorialManager.GetComponent<TutorialControllerBake>().Dish1Cooked();
                                    }
                                    else if (backToStepID == 3)
                                    {
                                        tutorialManager.GetComponent<TutorialControllerBake>().Dish2Cooked();
                                        tutorialManager.GetComponent<TutorialControllerBake>().PropogateToNextStep();
                                    }

                                }
                            }
                        }
                    }

                    else
                    {
                        // A drop elsewhere snaps back into the oven slot while the dish is still
                        // in an oven. Once it is out, the plate returns home and cooking stops.
                        if (!isMealOutOfOven)
                        {
                            transform.position = ovenPosition;
                        }

                        else
                        {
                            transform.GetComponent<IngredientsCookHandler_3>().StopRunTimerCoRoutine();
                            transform.GetComponent<IngredientsCookHandler_3>().enabled = false;
                            resetPosition();

                            if (LevelsController.selectedLevel == 0 || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel)
                            {
                                if (tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
                                {
                                    // In the bake tutorial the step drops by 5. In the dressing
                                    // tutorial it drops by 5 and then rises by 3, a net of minus
                                    // 2. For example, step 12 becomes 7 and then 10, and step 10
                                    // is run.
                                    int backToStepID = tutorialManager.GetComponent<TutorialControllerBake>().stepID;
                                    backToStepID -= 5;

                                    tutorialManager.GetComponent<TutorialControllerBake>().stepID = backToStepID;
                                    if (tutorialManager.GetComponent<TutorialControllerBake>().tutorialType == TutorialControllerBake.TutorialType.Tut_Bake)
                                    {
                                        tutorialManager.GetComponent<TutorialControllerBake>().PropogateToNextStep();
                                        tutorialManager.GetComponent<TutorialControllerBake>().FinishTutorialSteps();
                                    }
                                    else if (tutorialManager.GetComponent<TutorialControllerBake>().tutorialType == TutorialControllerBake.TutorialType.Tut_Dressing)
                                    {
                                        backToStepID = tutorialManager.GetComponent<TutorialControllerBake>().stepID;
                                        backToStepID += 3;

                                        tutorialManager.GetComponent<TutorialControllerBake>().stepID = backToStepID;
                                        tutorialManager.GetComponent<TutorialControllerBake>().RunBasicTutorialWithStepID(backToStepID);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // A burned dish cannot be served. It is sent home, kept in its slot, or returned
                // to the nearer of the two places.
                gameObject.tag = initialTag;
                float distanceToHome = Vector3.Distance(transform.position, initialPosition);
                float distanceToOven = Vector3.Distance(transform.position, ovenPosition);
                // Within 1 unit of home, the burned dish is released from its oven. Otherwise, a
                // dish already out of the oven goes home when home is no farther than the slot,
                // for example 2 units to home against 3 to the oven. In every other case it snaps
                // back to the slot.
                if (distanceToHome <= 1f)
                {
                    isMealOutOfOven = true;
                    dishOvenSelected.transform.GetComponent<CookingWareHandler_3>().isCookingWareEmpty = true;
                    AudioController.Instance.StopEffect(dishOvenSelected.GetComponent<AudioSource>());
                    transform.GetComponent<IngredientsCookHandler_3>().StopRunTimerCoRoutine();
                    transform.GetComponent<IngredientsCookHandler_3>().enabled = false;
                    resetPosition();
                }

                else if (isMealOutOfOven && distanceToHome <= distanceToOven)
                {
                    resetPosition();
                }

                else
                {
                    transform.position = ovenPosition;
                }
            }
        }
        else
        {
            float distanceDishOven;
            bool isOvenClose = false;
            // An uncooked dish is placed in the first active, empty oven within 1 unit. The break
            // stops the search after that first match.
            for (int i = 0; i < dishOvens.Length; i++)
            {
                if (dishOvens[i].activeInHierarchy)
                {
                    if (dishOvens[i].transform.GetComponent<CookingWareHandler_3>().isCookingWareEmpty)
                    {
                        distanceDishOven = Vector3.Distance(transform.position, dishOvens[i].transform.position);
                        if (distanceDishOven <= 1f)
                        {
                            GameObject child = transform.GetChild(0).gameObject;
                            string ingredientID = child.name;
                            isOvenClose = true;
                            // The snap offset depends on the dish: an "M" dish sits 0.1 right and
                            // 0.25 lower than the slot. Any other dish sits 0.1 right, 0.1 lower
                            // and 0.1 nearer in z.
                            if (ingredientID.Contains("M"))
                            {
                                transform.position = new Vector3(dishOvens[i].transform.position.x + 0.1f, dishOvens[i].transform.position.y - 0.25f, dishOvens[i].transform.position.z);
                            }
                            else
                            {
                                transform.position = new Vector3(dishOvens[i].transform.position.x + 0.1f, dishOvens[i].transform.position.y - 0.1f, dishOvens[i].transform.position.z - 0.1f);
                            }
                            isMealOutOfOven = false;
                            // Recorded after the offset is applied, so a later snap back lands
                            // exactly where the dish first sat.
                            ovenPosition = transform.position;
                            dishOvenSelected = dishOvens[i].gameObject;
                            dishOvens[i].transform.GetComponent<CookingWareHandler_3>().isCookingWareEmpty = false;
                            // The timer bars are this plate's: its dish and its place (the name's last digit, 1 to 3).
                            PlayerPrefs.SetInt(SharedPreferences.ActiveDishID, ingredientID.Contains("M") ? 3 : 4);
                            // For example, a plate whose name ends in "3" stores stove 2, and one
                            // ending in "1" stores stove 0.
                            PlayerPrefs.SetInt(SharedPreferences.ActiveStoveID, gameObject.name[gameObject.name.Length - 1] - '1');
                            transform.GetComponent<IngredientsCookHandler_3>().enabled = true;
                            break;
                        }
                    }
                }
            }

            // No free oven was close enough, so the uncooked dish goes back home.
            if (!isOvenClose)
            {
                resetPosition();
            }

            gameObject.tag = initialTag;
        }
        // Every drop that does not return early ends the drag and gives the lock back to all
        // draggable objects.
        plateDragged = false;
        foreach (var item in Movmentchecking)
        {
            item.check = true;
        }
    }
    void resetPosition()
    {
        transform.position = initialPosition;
    }

    void followInputPosition()
    {
        // The pointer is converted to world space, but only x and y are kept. Depth is fixed at z
        // = -0.5 so the dragged plate always sits at the same depth.
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f);
        transform.position = _Pos;
    }

    private Vector3 _Pos;
    private RaycastHit hitInfo;
    private Ray ray;
}
