/*
 * Lets the player drag a cooking plate by touch or mouse and, on release, decides where it lands:
 * an empty oven, its home spot, the trash bin or a nearby customer. Each frame, Update refreshes
 * the movement locks, runs the pick, follow and drop steps, and then checks the verdict of a
 * customer served earlier; a correct verdict frees the ingredient counts, destroys the dish and
 * hides the plate. State is shared with sibling components: the CookingWareHandler_1 empty flags
 * on the plate and on the oven, the IngredientsCookHandler_1 timer and burned flag, and the
 * Movmentchecking flags that keep a single object following the pointer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class PlateHandler_1 : MonoBehaviour {

	/// <summary>
	/// This class only clears it. While it is true, a drop tries to serve the plate or send it
	/// back; while it is false, a drop tries to put it in an oven.
	/// </summary>
	public bool isMealCooked;

    /// <summary>
    /// Set when a press hits this plate and cleared at the end of every drop, so a drop is handled
    /// only for the plate that was picked up.
    /// </summary>
    public bool plateDragged;

	/// <summary>
	/// False only while the plate sits in an oven slot. It decides whether a cooked plate dropped
	/// elsewhere snaps back to the oven or goes home.
	/// </summary>
	public bool isMealOutOfOven;

	/// <summary>
	/// These are the ovens scanned on an uncooked drop. Only active ones whose CookingWareHandler_1
	/// reports empty are used.
	/// </summary>
	public GameObject[] dishOvens;
	
	/// <summary>
	/// Set after the order is handed to a customer. Update then waits on later frames for that
	/// customer's correct or incorrect flag.
	/// </summary>
	private bool checkServeStatus;

	/// <summary>
	/// The tag is overwritten with "servingPlate" on pickup, so it is restored from this value
	/// after each drop.
	/// </summary>
	private string initialTag;

	/// <summary>
	/// The home spot, captured in Start. resetPosition returns here, and a drop within 1 unit of it
	/// counts as taking the plate off the oven.
	/// </summary>
	private Vector3 initialPosition;

	/// <summary>
	/// The slot where the plate was snapped into an oven. A plate dropped in the wrong place is
	/// moved back here.
	/// </summary>
	private Vector3 ovenPosition;

	private GameObject servedCustomer;

	private GameObject trashbin;

	/// <summary>
	/// Cleared on a correct serve and when the dish is binned.
	/// </summary>
	public List<int> deliveryItemsContent = new List<int>();

	/// <summary>
	/// The last oven this plate was placed in. Its AudioSource is stopped on pickup, and its empty
	/// flag is set again when the plate leaves.
	/// </summary>
	private GameObject dishOvenSelected;

	private GameObject tutorialManager;

	/// <summary>
	/// This is the ray used when no touch or click began this frame.
	/// </summary>
	private Ray emptyRay = new Ray();

    /// <summary>
    /// Refreshed every Update. It holds every Movmentchecking in the scene, so one drag can lock
    /// all the others.
    /// </summary>
    public Movmentchecking[] Movmentchecking;

	Vector3 scaleReferenceVector;

	private RaycastHit hitInfo;

	private Ray ray;

	private Vector3 _Pos;



	private void Start () {
		isMealOutOfOven = true;
		isMealCooked = false;
		servedCustomer = null;
		checkServeStatus = false;
		initialTag = this.gameObject.tag;
        plateDragged = false;
        initialPosition = transform.position;
		trashbin = GameObject.FindGameObjectWithTag ("trashbin");
		tutorialManager = GameObject.FindGameObjectWithTag ("tutorialManager");
		scaleReferenceVector = this.transform.localScale;
	}
	
	private void Update () {
        // The lookup runs every frame, so objects spawned since the last frame are locked and
        // unlocked as well.
        Movmentchecking = FindObjectsOfType<Movmentchecking>();
        managePlayerTouch ();

		// This is the correct-order branch. Clearing the customer flag and checkServeStatus first
		// makes it run once per delivery.
		if (checkServeStatus && servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasMainOrderCorrect) {

			checkServeStatus = false;

			servedCustomer.GetComponent<CustomerController> ().wasMainOrderCorrect = false;

			deliveryItemsContent.Clear ();

			// The first child is the dish. A name containing "M" frees entries 0 and 2 of
			// mainIngredientsInfo; otherwise a name containing "A" frees entries 1 and 3. A name
			// holding both letters takes the "M" branch.
			GameObject currentBurger = this.transform.GetChild (0).gameObject;

			string burgerName = currentBurger.name;

			Debug.Log ("ingredientID: " + burgerName);

			if (burgerName.Contains ("M")) {

				MainGameController.mainIngredientsInfo [0].CurrentCount--;
				MainGameController.mainIngredientsInfo [0].CanCreate = true;

				MainGameController.mainIngredientsInfo [2].CurrentCount--;
				MainGameController.mainIngredientsInfo [2].CanCreate = true;

			} else if (burgerName.Contains ("A")) {

				MainGameController.mainIngredientsInfo [1].CurrentCount--;
				MainGameController.mainIngredientsInfo [1].CanCreate = true;

				MainGameController.mainIngredientsInfo [3].CurrentCount--;
				MainGameController.mainIngredientsInfo [3].CanCreate = true;

			}

			Destroy (currentBurger);

			// The plate goes home, is hidden and is marked empty with a white tint, so it can be
			// reused for the next dish.
			isMealCooked = false;
			servedCustomer = null;
			resetPosition ();
			transform.gameObject.SetActive (false);
			this.transform.GetComponent<CookingWareHandler_1> ().isCookingWareEmpty = true;
			this.transform.GetComponent<Renderer> ().material.color = Color.white;



		}

		// On a wrong order the plate is sent home, still cooked, to be served again.
		if (checkServeStatus && servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasMainOrderInCorrect) {
			
			// The plate stays cooked and keeps deliveryItemsContent, so it can be dragged to a
			// customer again.
			checkServeStatus = false;

			servedCustomer.GetComponent<CustomerController> ().wasMainOrderInCorrect = false;

			servedCustomer = null;
			transform.GetComponent<PlateHandler_1> ().enabled = true;
			resetPosition ();



		}

    }

    /// <summary>
    /// Runs three steps in order each frame. A new press aims a ray to pick this plate, a held
    /// button moves the picked plate, and a release hands it to placeServingPlate.
    /// </summary>
    private void managePlayerTouch() {

        // A touch that began this frame takes priority over a mouse click.
        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began) {
            ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
        } else if (Input.GetMouseButtonDown(0)) {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        } else {
            ray = emptyRay;
        }

        if (Physics.Raycast(ray, out hitInfo)) {
            GameObject objectHit = hitInfo.transform.gameObject;
            // Several plates share the tag, so the name must match this object too. The check uses
            // Contains, so the "servingPlate" tag set below still matches later.
            if (objectHit.tag.Contains("servingPlate") && objectHit.name == this.gameObject.name)
            {
                this.gameObject.tag = "servingPlate";
                // Lifting the plate out of an oven silences that oven.
                if (dishOvenSelected != null) {
                    AudioController.Instance.StopEffect(dishOvenSelected.GetComponent<AudioSource>());
                }
                plateDragged = true;
            }
        }

        // The plate follows only while its own check flag is true. It clears every flag and then
        // sets its own again, so no other object can start following until the drop restores them.
        if (Input.GetMouseButton(0) && plateDragged==true && this.gameObject.GetComponent<Movmentchecking>().check==true)
        {
            followInputPosition();
            foreach (var movmentchecking in Movmentchecking)
            {
                movmentchecking.check = false;                
            }
            this.gameObject.GetComponent<Movmentchecking>().check = true;
        }

        // && binds tighter than ||, so this means button up, or no button held and no touch. The
        // condition is true on most idle frames, so only plateDragged keeps the drop from
        // repeating.
        if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0) && Input.touches.Length < 1){
            if(plateDragged)
			 placeServingPlate();
        }
    }

    /// <summary>
    /// Checks run in order: the trash bin first (outside the tutorial, with an early return), then
    /// the serve-or-return logic for a cooked meal, then oven placement for an uncooked one. The
    /// shared tail unlocks movement.
    /// </summary>
    private void placeServingPlate()
    {
		GameObject[] customers = GameObject.FindGameObjectsWithTag ("customer");
			
		// During the tutorial the bin is ignored and the drop falls through to the other cases.
		if (tutorialManager.GetComponent<TutorialControllerBake> ().isTutorialActive == false) {
			
			float distanceToTrashbin = Vector3.Distance (trashbin.transform.position, transform.position);

			// A drop within 1 unit of the bin counts, except at a distance of exactly 0.
			if (distanceToTrashbin > 0f && distanceToTrashbin <= 1f) {

				GameObject currentDish = this.transform.GetChild (0).gameObject;
				string dishName = currentDish.name;
				Debug.Log ("ingredientID: " + dishName);

				// A dish with "M" or "A" in its name is destroyed and its ingredient counts freed.
				// Any other name just sends the plate home.
				if (dishName.Contains ("M") || dishName.Contains ("A")) {

					deliveryItemsContent.Clear ();

					if (dishName.Contains ("M")) {
						MainGameController.mainIngredientsInfo [0].CurrentCount--;
						MainGameController.mainIngredientsInfo [0].CanCreate = true;

						MainGameController.mainIngredientsInfo [2].CurrentCount--;
						MainGameController.mainIngredientsInfo [2].CanCreate = true;
					} else {
						MainGameController.mainIngredientsInfo [1].CurrentCount--;
						MainGameController.mainIngredientsInfo [1].CanCreate = true;

						MainGameController.mainIngredientsInfo [3].CurrentCount--;
						MainGameController.mainIngredientsInfo [3].CanCreate = true;
					} 

					Destroy (currentDish);
					resetPosition ();
					// The plate's cook timer and this component are switched off, and the object
					// is hidden, until something enables it again.
					this.transform.GetComponent<CookingWareHandler_1> ().isCookingWareEmpty = true;
					AudioController.Instance.PlayEffect (trashbin.GetComponent<TrashBinController> ().deleteSfx);
					transform.GetComponent<IngredientsCookHandler_1> ().StopRunTimerCoRoutine ();
					transform.GetComponent<IngredientsCookHandler_1> ().enabled = false;
					transform.GetComponent<PlateHandler_1> ().enabled = false;

					if (dishOvenSelected != null) {
						dishOvenSelected.transform.GetComponent<CookingWareHandler_1> ().isCookingWareEmpty = true;
					}
					
					transform.gameObject.SetActive (false);
					this.transform.GetComponent<Renderer> ().material.color = Color.white;
					this.gameObject.tag = initialTag;
					plateDragged = false;

					// The bin path returns early and skips the shared tail, so it unlocks movement
					// itself.
					foreach (var movmentchecking in Movmentchecking) {
						movmentchecking.check = true;
					}
					isMealCooked = false;
					isMealOutOfOven = true;
					Debug.Log ("Product thrown in bin.");
				} else {
					
					// Here the plate only goes home and gives up the drag. The oven flag below is
					// the only other state touched.
					resetPosition ();
					this.gameObject.tag = initialTag;
					isMealOutOfOven = true;
					plateDragged = false;
					foreach (var movmentchecking in Movmentchecking) {
						movmentchecking.check = true;
					}

				}

				// A burned dish frees its oven whichever bin branch ran.
				if (dishOvenSelected != null && transform.GetComponent<IngredientsCookHandler_1> ().isDishBurned) {
					dishOvenSelected.transform.GetComponent<CookingWareHandler_1> ().isCookingWareEmpty = true; 
				}

				return;

			} 

		}
		
		if (isMealCooked)
		{
				
			if (this.transform.GetComponent<IngredientsCookHandler_1>().isDishBurned == false) {
				
				bool isCustomerClose=false;
				GameObject targetCustomer = null;
				
				// If several customers are close enough, the last one in the array is served.
				for(int i=0; i<customers.Length; i++){
					if (customers[i].GetComponent<CustomerController>().isCloseEnoughToDelivery) {
						targetCustomer = customers[i];
						isCustomerClose = true;
					}			
				}

                if (isCustomerClose)
                {

                    Debug.Log("Delivered to customer");
                    this.gameObject.tag = initialTag;
                    AudioController.Instance.StopEffect(dishOvenSelected.GetComponent<AudioSource>());

                    // The verdict arrives on a later frame through Update. Until then the plate
                    // stays where it was dropped, while the oven is freed and the cook timer
                    // stopped right away.
                    servedCustomer = targetCustomer;
                    checkServeStatus = true;
                    // receiveOrder gets deliveryItemsContent itself, not a copy.
                    targetCustomer.GetComponent<CustomerController>().receiveOrder(deliveryItemsContent);

                    isMealOutOfOven = true;
                    dishOvenSelected.transform.GetComponent<CookingWareHandler_1>().isCookingWareEmpty = true;
                    this.transform.GetComponent<IngredientsCookHandler_1>().StopRunTimerCoRoutine();
                    transform.GetComponent<IngredientsCookHandler_1>().enabled = false;

                }
                else
                {
                    Debug.Log("Not delivered to customer");
                    this.gameObject.tag = initialTag;


                    // Dropped near home while cooked means the meal is taken out. The oven is
                    // freed, the timer stopped and the plate sent home.
                    float distToOrignalPosition = Vector3.Distance(transform.position, initialPosition);

                    if (distToOrignalPosition <= 1f)
                    {
                        isMealOutOfOven = true;
                        dishOvenSelected.transform.GetComponent<CookingWareHandler_1>().isCookingWareEmpty = true;
                        AudioController.Instance.StopEffect(dishOvenSelected.GetComponent<AudioSource>());
                        transform.GetComponent<IngredientsCookHandler_1>().StopRunTimerCoRoutine();
                        transform.GetComponent<IngredientsCookHandler_1>().enabled = false;
                        resetPosition();
                        // The tutorial steps are adjusted only on level 0 or on the level that
                        // unlocks the first dressing.
                        if (LevelsController.selectedLevel == 0 || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel)
                        {
                            if (tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
                            {
                                // Steps below 9 become 11 and steps above 11 become 3; steps 9 to
                                // 11 stay as they are. For example, 5 becomes 11 and calls
                                // Dish1Cooked, 14 becomes 3 and calls Dish2Cooked and then
                                // PropogateToNextStep, and 10 stays 10 with no call.
                                int stepIDNew = tutorialManager.GetComponent<TutorialControllerBake>().stepID;
                                if (stepIDNew < 9) { stepIDNew = 11; }
                                else if (stepIDNew > 11) { stepIDNew = 3; }
                                tutorialManager.GetComponent<TutorialControllerBake>().stepID = stepIDNew;
                                if (tutorialManager.GetComponent<TutorialControllerBake>().tutorialType == TutorialControllerBake.TutorialType.Tut_Bake)
                                {
                                    if (stepIDNew == 11)
                                    {
                                        tutorialManager.GetComponent<TutorialControllerBake>().Dish1Cooked();
                                    }
                                    else if (stepIDNew == 3)
                                    {
                                        tutorialManager.GetComponent<TutorialControllerBake>().Dish2Cooked();
                                        tutorialManager.GetComponent<TutorialControllerBake>().PropogateToNextStep();
                                    }
                                }

                            }
                        }
                    }
                    else if (isMealOutOfOven == false)
                    {
                        // The meal is still in the oven and was dropped away from both home and
                        // customers, so it snaps back to its slot and keeps cooking.
                        transform.position = ovenPosition;
                    }
                    else
                    {
                        // The meal is out of the oven and dropped somewhere else, so its timer is
                        // stopped and the plate sent home.
                        transform.GetComponent<IngredientsCookHandler_1>().StopRunTimerCoRoutine();
                        transform.GetComponent<IngredientsCookHandler_1>().enabled = false;
                        resetPosition();
                        if (LevelsController.selectedLevel == 0 || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel)
                        {
                            if (tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
                            {
                                int stepIDNew = tutorialManager.GetComponent<TutorialControllerBake>().stepID;
                                // The bake tutorial moves back 5 steps; for example, 12 becomes 7
                                // before PropogateToNextStep. The dressing tutorial rereads that
                                // value and adds 3, so 12 ends at 10, which is then run.
                                stepIDNew -= 5;
                                tutorialManager.GetComponent<TutorialControllerBake>().stepID = stepIDNew;
                                if (tutorialManager.GetComponent<TutorialControllerBake>().tutorialType == TutorialControllerBake.TutorialType.Tut_Bake)
                                {
                                    tutorialManager.GetComponent<TutorialControllerBake>().PropogateToNextStep();
                                    tutorialManager.GetComponent<TutorialControllerBake>().FinishTutorialSteps();
                                }
                                else if (tutorialManager.GetComponent<TutorialControllerBake>().tutorialType == TutorialControllerBake.TutorialType.Tut_Dressing)
                                {
                                    stepIDNew = tutorialManager.GetComponent<TutorialControllerBake>().stepID;
                                    stepIDNew += 3;
                                    tutorialManager.GetComponent<TutorialControllerBake>().stepID = stepIDNew;
                                    tutorialManager.GetComponent<TutorialControllerBake>().RunBasicTutorialWithStepID(stepIDNew);
                                }
                            }
                        }
                    }
                }
			}
			else
			{
				// This is the burned-dish branch.
				this.gameObject.tag = initialTag;

				float distToOrignalPosition=Vector3.Distance(transform.position, initialPosition);
				float distToOvenPosition=Vector3.Distance(transform.position, ovenPosition);
				// Near home, the burned meal is taken out and its oven freed. A meal already out
				// of the oven goes home when it is nearer home than its old slot. Otherwise it
				// goes back to the slot.
				if (distToOrignalPosition <= 1f) {
					isMealOutOfOven = true;
					dishOvenSelected.transform.GetComponent<CookingWareHandler_1> ().isCookingWareEmpty = true;
					AudioController.Instance.StopEffect (dishOvenSelected.GetComponent<AudioSource> ());
					transform.GetComponent<IngredientsCookHandler_1> ().StopRunTimerCoRoutine ();
					transform.GetComponent<IngredientsCookHandler_1> ().enabled = false;
					resetPosition ();
				} else if (isMealOutOfOven == true && (distToOrignalPosition <= distToOvenPosition)) {
					resetPosition ();
				} else {
					transform.position = ovenPosition;
				}
			}

        }
        else
        {
			// This is the uncooked-dish branch. The plate goes into the first active, empty oven
			// within 1 unit.
			bool isOvenClose = false;
			for(int i=0; i<dishOvens.Length; i++){
				if (dishOvens [i].activeInHierarchy && dishOvens [i].transform.GetComponent<CookingWareHandler_1> ().isCookingWareEmpty) {
					float distToOvenPostion = Vector3.Distance (transform.position, dishOvens [i].transform.position);
					if (distToOvenPostion <= 1f) {
						GameObject currentDish = this.transform.GetChild (0).gameObject;
						string dishName = currentDish.name;
						isOvenClose = true;

						// An "M" dish sits 0.45 left of the oven's centre. Any other dish sits
						// 0.25 right and 0.27 below it.
						if (dishName.Contains ("M")) {
							transform.position = new Vector3 (dishOvens [i].transform.position.x - 0.45f, dishOvens [i].transform.position.y, dishOvens [i].transform.position.z);
						} else {
							transform.position = new Vector3 (dishOvens [i].transform.position.x + 0.25f, dishOvens [i].transform.position.y - 0.27f, dishOvens [i].transform.position.z);
						}

						isMealOutOfOven = false;
						// The slot is recorded so later wrong drops can snap back here, and the
						// oven is claimed.
						ovenPosition = transform.position;
						dishOvenSelected = dishOvens [i].gameObject;
						dishOvens [i].transform.GetComponent<CookingWareHandler_1> ().isCookingWareEmpty = false;
						// The timer bars are this plate's: its dish and its place (the name's last digit, 1 to 3).
						PlayerPrefs.SetInt (SharedPreferences.ActiveDishID, dishName.Contains ("M") ? 3 : 4);
						// This is character arithmetic. A name ending in '3' stores 2.
						PlayerPrefs.SetInt (SharedPreferences.ActiveStoveID, gameObject.name [gameObject.name.Length - 1] - '1');
						// Enabling the cook handler starts the cooking for this placement.
						transform.GetComponent<IngredientsCookHandler_1> ().enabled = true;
						break;
					} 
				}
			}

			// No oven was close enough, so the plate goes home.
			if(isOvenClose==false){
				resetPosition ();
			}

            this.gameObject.tag = initialTag;
        }
		// This runs for every drop that did not return early. It ends the drag and unlocks
		// movement for all objects.
		plateDragged = false;
		foreach (var movmentchecking in Movmentchecking) {
			movmentchecking.check = true;
		}
    }

    private void resetPosition(){
		transform.position = initialPosition;	
	}

    /// <summary>
    /// The pointer comes from the mouse position even for touch. x and y follow the pointer, and z
    /// is pinned at -0.5 so the plate keeps a fixed depth.
    /// </summary>
    private void followInputPosition()
    {
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f);
        transform.position = _Pos;

    }

}
