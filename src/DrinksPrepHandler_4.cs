/*
 * Runs one drink station: a cup fills through a sprite animation for prepTime seconds, and the
 * player can then drag it to a customer. Start launches the self-repeating FillGlass coroutine,
 * which raises fillGlass every fillGlassRate seconds; each raised flag lets Update show the next
 * frame until currentTimer reaches prepTime. Dropping the ready drink near a customer flagged
 * isCloseEnoughToDrinkDelivery hands it over and notifies its drink button. Update then waits on
 * that customer's correct or incorrect flag to refill the cup or just return it. A radial Image
 * timer and outline track the same prepTime outside the tutorial.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DrinksPrepHandler_4 : MonoBehaviour
{
	public Sprite[] animationSprites;
	public float framesPerSecond;

	public AudioSource drinkFillSfx;

	int animationIndex;
	float currentTimer;
	/// <summary>
	/// Seconds between animation frames while the cup fills.
	/// </summary>
	float fillGlassRate = 0.25f;
	public float prepTime = 5; // Keeping default time as 5 seconds

	/// <summary>
	/// Set together with servedCustomer at hand-off; Update then polls that customer's verdict
	/// flags each frame.
	/// </summary>
	bool checkServeStatus;
	bool fillGlass;
	bool repeatAnimationIndex;
	bool isDrinkReady;

	Vector3 initialPosition;

	/// <summary>
	/// Restored after every drag, because a grab retags the cup "drinkOrder".
	/// </summary>
	string initialTag;
	GameObject servedCustomer;

	SpriteRenderer spriteRenderer;
	Sprite emptyCupSprite;

    bool isDrinkDragged;

    GameObject tutorialManager;

    public Movmentchecking[] Movmentchecking;

    RaycastHit hitInfo;
    Ray ray = new Ray();
    /// <summary>
    /// Assigned on frames without a new press, so the earlier press's ray is not cast again.
    /// </summary>
    Ray emptyRay = new Ray();
    private Vector3 _Pos;

    #region Drink Timer Work
    public int DrinkID;
    public Image drinkTimer;
    public GameObject outline;
    bool isDrinkCompleted = false;
    #endregion
    #region OnEnable OnAwake Start Update
    /// <summary>
    /// OnEnable runs before Start, so the radial timer is cleared even on the first enable.
    /// </summary>
    void OnEnable(){
        ResetTimerValues();
	}

	void Start () {
		animationIndex = 0;
		currentTimer = 0;
		fillGlassRate = 0.25f;

		// With special upgrade 3 bought for this restaurant, prep is 30% faster: 5 s becomes 3.5
		// s.
		if (PlayerPrefs.GetInt (SharedPreferences.specialUpgrades [MapController.selectedRestaurant,3], 0) == 1) {
			prepTime *= 0.7f;	
		}

		servedCustomer = null;
		checkServeStatus = false;
		fillGlass = true;
		repeatAnimationIndex = false;
		isDrinkReady = false;

        isDrinkDragged = false;

		initialPosition = transform.position;
		initialTag = transform.tag;

		// The starting sprite is kept as the empty cup for emptyCup to restore.
		spriteRenderer = GetComponent<Renderer> () as SpriteRenderer;
		emptyCupSprite = spriteRenderer.sprite;

		tutorialManager = GameObject.FindGameObjectWithTag ("tutorialManager");

		AudioController.Instance.PlayEffectInLoop (drinkFillSfx);
		StartCoroutine (FillGlass ());

	}

	/// <summary>
	/// Chains itself: each run waits fillGlassRate, raises fillGlass and starts the next run, until
	/// StopAllCoroutines in Update ends the chain when the drink is ready.
	/// </summary>
	IEnumerator FillGlass(){
		yield return new WaitForSeconds (fillGlassRate);
		fillGlass = true;
		StartCoroutine (FillGlass ());
	}

    void Update()
    {
        Movmentchecking = FindObjectsOfType<Movmentchecking>();

        currentTimer += Time.deltaTime;
        if (!isDrinkReady && currentTimer >= prepTime)
        {

            // In the tutorial, the first ready drink finishes the tutorial steps and calls
            // DisableThisScript at once.
            if (tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
            {
                tutorialManager.GetComponent<TutorialControllerCook>().FinishTutorialSteps();
                DisableThisScript();
            }

            isDrinkReady = true;
            Debug.Log("isDrinkReady: " + isDrinkReady);
            StopAllCoroutines();
            // Element 6 is the finished-drink frame and stays shown until the cup is emptied.
            spriteRenderer.sprite = animationSprites[6];
            AudioController.Instance.StopEffect(drinkFillSfx);
        }

        // Frames play 0 to 5, then loop back to 3 so the pour cycles 3, 4 and 5 until the drink
        // is ready; animationSprites needs at least 7 entries.
        if (!isDrinkReady && fillGlass)
        {
            fillGlass = false;
            spriteRenderer.sprite = animationSprites[animationIndex];
            animationIndex++;

            // Reaching 5 only raises the flag; the next tick still shows frame 5, and then the
            // flag sends the index back to 3.
            if (animationIndex == 5 && !repeatAnimationIndex)
            {
                repeatAnimationIndex = true;
            }
            else if (repeatAnimationIndex)
            {
                repeatAnimationIndex = false;
                animationIndex = 3;
            }


        }

        // Dragging is possible only once the drink is ready and no tutorial is running.
        if (isDrinkReady && !tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
        {
            checkPlayerTouch();
        }

        // A correct verdict is consumed by clearing the customer's flag; the cup goes back to its
        // start and emptyCup restarts the fill from frame 0.
        if (checkServeStatus && servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasDrinkOrderCorrect)
        {
            checkServeStatus = false;
            servedCustomer.GetComponent<CustomerController>().wasDrinkOrderCorrect = false;
            servedCustomer = null;

            resetPosition();
            emptyCup();

        }

        // A wrong verdict sends the cup back still full, so it can be offered again.
        if (checkServeStatus && servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasDrinkOrderInCorrect)
        {
            checkServeStatus = false;
            servedCustomer.GetComponent<CustomerController>().wasDrinkOrderInCorrect = false;
            servedCustomer = null;

            resetPosition();
        }

        RunDrinkTimer();
    }
    #endregion

    #region CREATION/DESTRUCTION OF DRINK METHODS
    // This method disables this script once the coffee has been served(regardless of correct/incorrect order). 
    public void DisableThisScript()
    {
        // DrinkID picks which drink-button singleton to notify; IDs other than 0 to 2 notify none.
        if (DrinkID == 0)
            DrinkButtons_0.Instance.DisableDrinkPrepScript();
        else if (DrinkID == 1)
            DrinkButtons_1.Instance.DisableDrinkPrepScript();
        else if (DrinkID == 2)
            DrinkButtons_2.Instance.DisableDrinkPrepScript();

        // The radial timer restarts only while this restaurant's drink-count entry at index 2 is
        // above zero.
        if (PlayerPrefs.GetInt(SharedPreferences.drinksMaxCounts[MapController.selectedRestaurant, 2], 0) > 0)
        {
            ResetTimerValues();
        }
    }

    /// <summary>
    /// Clears the fill state as Start does, but leaves servedCustomer and the radial timer alone.
    /// </summary>
    void emptyCup()
	{
		print("emptyCup()");
		spriteRenderer.sprite = emptyCupSprite;
		animationIndex = 0;
		currentTimer = 0;
		fillGlassRate = 0.25f;
		fillGlass = true;
		repeatAnimationIndex = false;
		isDrinkReady = false;
		AudioController.Instance.PlayEffectInLoop (drinkFillSfx);
		StartCoroutine (FillGlass ());
	}
    #endregion

    #region PLAYER TOUCH CONTROL

    //Check player touch

    void checkPlayerTouch(){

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

            // A grab needs a "drink"-tagged hit with this object's name; the "drinkOrder" tag
            // marks the cup while it is carried.
            if (objectHit.tag == "drink")
            {
                if (objectHit.name == this.gameObject.name)
                {
                    isDrinkDragged = true;
                    this.gameObject.tag = "drinkOrder";
                    Debug.LogError("isDrinkDragged: " + isDrinkDragged);
                }
            }
        }


        // While this cup follows the pointer, every other Movmentchecking is cleared so nothing
        // else can be dragged.
        if (Input.GetMouseButton(0) && isDrinkDragged && this.gameObject.GetComponent<Movmentchecking>().check)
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
            if (isDrinkDragged)
            {
                checkCorrectDrinkPlacement();
            }
        }
    }
    #endregion

    //Check drink placement

    void checkCorrectDrinkPlacement()
	{
		GameObject[] customerObjects = GameObject.FindGameObjectsWithTag("customer");

        // With no customers in the scene, the cup goes back and all dragging unlocks.
        if (customerObjects.Length < 1)
        {
            print("No customer");
            resetPosition();
            isDrinkDragged = false;
            foreach (Movmentchecking mov in Movmentchecking)
            {
                mov.check = true;
            }
            transform.tag = initialTag;
            return;
        }


        bool isDrinkDeliverableToCustomer = false;
		GameObject targetCustomer = null;

		// FInd customer which is in vicinity of the coffee/drink
		for (int i = 0; i < customerObjects.Length; i++) {
            // If several customers are close enough, the last one in the array gets the drink.
            if (customerObjects[i].GetComponent<CustomerController>().isCloseEnoughToDrinkDelivery) {
				targetCustomer = customerObjects [i];
				isDrinkDeliverableToCustomer = true;
			}
		}

		// Deliver coffee to closeby customer
		if (isDrinkDeliverableToCustomer) {
			print("Drink delivered to customer");
            // The cup stays where it was dropped; the customer's verdict, read in Update, later
            // sends it back.
            servedCustomer = targetCustomer;
			checkServeStatus = true;
			targetCustomer.GetComponent<CustomerController>().receiveDrinkOrder ();
            DisableThisScript();
        } 
		// Else this drink/coffee can't be delivered to any customer around it. So bring back coffee to original position.
		else {
            print("Drink not delivered to customer");
            resetPosition ();
		}
        // Both outcomes unlock dragging and restore the original tag.
        isDrinkDragged = false;
        foreach (Movmentchecking mov in Movmentchecking)
        {
            mov.check = true;
        }
        transform.tag = initialTag;
    }

	void resetPosition(){
		transform.position = initialPosition;

	}

	void followInputPosition(){
        Debug.LogError("followInputPosition");
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		_Pos = new Vector3 (_Pos.x, _Pos.y, -0.5f);
		// z is pinned at -0.5 with no offset, so the cup sits under the pointer.
		transform.position = _Pos;
	}

    #region Drink Timer Methods
    public void ResetTimerValues()
    {
        isDrinkCompleted = false;
        drinkTimer.fillAmount = 0;
        drinkTimer.gameObject.SetActive(true);
        outline.SetActive(false);
    }

    public void RunDrinkTimer()
    {
        if (!tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
        {
            if (drinkTimer.fillAmount < 1)
            {
                outline.SetActive(true);
                // Grows by Time.deltaTime / prepTime, so with prepTime 5 it fills 0.2 per second
                // and is full after 5 s. It pauses during the tutorial, while currentTimer keeps
                // counting.
                drinkTimer.fillAmount += 1 / prepTime * Time.deltaTime;
            }

            if (drinkTimer.fillAmount >= 1 && !isDrinkCompleted)
            {
                isDrinkCompleted = true;
                outline.SetActive(false);
                drinkTimer.gameObject.SetActive(false);
            }
        }
    }

    #endregion
}
