using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using FoodVenture;

/// <summary>
/// Script to handle the drinks
/// </summary>
public class DrinksPrepHandler_2 : MonoBehaviour
{
    #region PUBLIC_VARS
    public float prepTime = 5.0f;                               //time to prepare the drinks
    public Sprite[] animationSprites;                           //Sprites for animation physics
    public float framesPerSecond;                               //frames per sec for the drink animation
    public int DrinkID;                                         //to hold the Drink ID AKA drink Slot ID
    public Image drinkTimer;                                    //to hold the Image for drink timer    
    public GameObject outline;                                  //to hold the selection outline
    public AudioSource drinkFillSfx;
    #endregion

    #region PRIVATE_VARS
    private int animationIndex;                                 //index for the animation array
    private float currentTimer;                                 //Runtime timer for drink prep
    private float fillGlassRate;                                //fill rate for drink
    private bool checkServeStatus;                              //flag to check the serve status
    private bool fillGlass;                                     //to fill the glass or not
    private bool repeatAnimationIndex;                          //to repeat the last animation
    private bool isDrinkReady;                                  //if the drink is ready
    private bool isDrinkDragged;                                //if the drink is being dragged
    private bool isDrinkCompleted;                              //To check if Drink is completed
    private Vector3 initialPosition;                            //Intial position data for the object
    private string initialTag;                                  //To Hold initial tag
    private RaycastHit hitInfo;                                 //Hit Variable for raycast hit
    private Ray ray;                                            //Raycast from camera
    private Ray emptyRay = new Ray();
    private GameObject servedCustomer;                          //to hold the customer gameobject if served
    private SpriteRenderer spriteRenderer;                      //to hold the spriterenderer component for the UI
    private Sprite emptyCupSprite;                              //to hold the empty cup sprite
    private GameObject tutorialManager;                         //To hold the tutorial manager script
    private Vector3 _Pos;                                       //to hold the position of the object
    private Coroutine fillGlassRoutine;                         //to hold the running glass fill routine
    public Movmentchecking[] Movmentchecking;                   //To Hold MovementChecking script along with check flag
    #endregion

    #region UNITY_CALLBACKS
    void OnEnable()
    {
        ResetTimerValues();
    }//OnEnable()
    void Start()
    {
        animationIndex = 0;
        currentTimer = 0;
        fillGlassRate = 0.25f;
        if (PlayerPrefs.GetInt(SharedPreferences.specialUpgrades[MapController.selectedRestaurant, 3], 0) == 1)
        {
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
        spriteRenderer = GetComponent<Renderer>() as SpriteRenderer;
        emptyCupSprite = spriteRenderer.sprite;
        tutorialManager = GameObject.FindGameObjectWithTag("tutorialManager");
        AudioController.Instance.PlayEffectInLoop(drinkFillSfx);
        // FillGlass reschedules itself, raising fillGlass every 0.25 seconds to step the fill
        // animation; the handle is updated each time so StopCoroutine stops the latest run.
        fillGlassRoutine = StartCoroutine(FillGlass());
    }//Start()

    IEnumerator FillGlass()
    {
        yield return new WaitForSeconds(fillGlassRate);
        fillGlass = true;
        fillGlassRoutine = StartCoroutine(FillGlass());
    }//FillGlass()

    void Update()
    {
        Movmentchecking = FindObjectsOfType<Movmentchecking>();
        
        currentTimer += Time.deltaTime;
        if (isDrinkReady == false && currentTimer >= prepTime)
        {
            // During the tutorial, a ready drink finishes the tutorial steps and frees the drink
            // slot right away.
            if (tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
            {
                tutorialManager.GetComponent<TutorialControllerCook>().FinishTutorialSteps();
                DisableThisScript();
            }
            isDrinkReady = true;
            Debug.Log("isDrinkReady: " + isDrinkReady);
            StopCoroutine(fillGlassRoutine);
            // animationSprites needs at least 5 entries; index 4 is the full cup.
            spriteRenderer.sprite = animationSprites[4];
            AudioController.Instance.StopEffect(drinkFillSfx);
        }
		else if(isDrinkReady == false && fillGlass == true)
		{
			fillGlass = false;
			spriteRenderer.sprite = animationSprites[animationIndex];
			animationIndex +=1;
			// After reaching frame 4 the animation alternates between frames 3 and 4 until the
			// drink is ready.
			if(animationIndex==4 && repeatAnimationIndex==false)
			{
				repeatAnimationIndex=true;
			}
			else if(repeatAnimationIndex==true)
			{
				repeatAnimationIndex=false;
				animationIndex =3;
			}
		}
		// Dragging is blocked while the tutorial runs.
		if(isDrinkReady == true && tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive == false)
		{
			checkPlayerTouch();
		}
		// The customer sets these flags after receiveDrinkOrder; a correct order empties and
		// refills the cup, while a wrong one only sends it back.
		if(checkServeStatus==true && servedCustomer!=null && servedCustomer.GetComponent<CustomerController>().wasDrinkOrderCorrect == true)
		{
			checkServeStatus =  false;
			servedCustomer.GetComponent<CustomerController>().wasDrinkOrderCorrect=false;
			servedCustomer=null;
			resetPosition();
			emptyCup();
		}
		if(checkServeStatus==true && servedCustomer!=null && servedCustomer.GetComponent<CustomerController>().wasDrinkOrderInCorrect == true)
		{
			checkServeStatus =  false;
			servedCustomer.GetComponent<CustomerController>().wasDrinkOrderInCorrect=false;
			servedCustomer=null;
			resetPosition();

		}
        RunDrinkTimer();
	}//Update()

	void emptyCup()
	{
		Debug.Log("emptyCup()");
		spriteRenderer.sprite = emptyCupSprite;
		animationIndex = 0;
		currentTimer = 0;
		fillGlassRate = 0.25f;
		fillGlass = true;
		repeatAnimationIndex = false;
		isDrinkReady = false;
        AudioController.Instance.PlayEffectInLoop(drinkFillSfx);
        fillGlassRoutine = StartCoroutine(FillGlass());
	}//emptyCup()


	/// <summary>
    /// Method to manage the player touch Raycast
    /// </summary>
    private void checkPlayerTouch()
    {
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
            // An empty ray replaces a stale one so that a new drag starts only on a fresh press.
            ray = emptyRay;
        }
        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject TouchedObject = hitInfo.transform.gameObject;
            if (TouchedObject.tag == "drink")
            {
                if (TouchedObject.name == this.gameObject.name)
                {
                    isDrinkDragged = true;
                    this.gameObject.tag = "drinkOrder";
                    Debug.Log("isDrinkDragged: " + isDrinkDragged);
                }
            }
        }
        if (Input.GetMouseButton(0) && isDrinkDragged == true)
        {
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
            if (isDrinkDragged == true)
            {
                checkCorrectDrinkPlacement();
            }
        }
    }//checkPlayerTouch()

    /// <summary>
    /// Method to check the drink placement
    /// </summary>
	void checkCorrectDrinkPlacement()
	{
		GameObject[] customers = GameObject.FindGameObjectsWithTag("customer");
		if(customers.Length<1)
		{
			Debug.Log("No customer");
			resetPosition();
			isDrinkDragged = false;
			foreach (Movmentchecking mvt in Movmentchecking)
			{
				mvt.check = true;
			}
			// The tag is changed to drinkOrder while dragging and must be restored on every exit
			// path.
			this.gameObject.tag = initialTag;
			return;
		}
		bool isCustomerClose = false;
		GameObject targetCustomer= null;
		// If several customers are close enough, the last one in the list gets the drink.
		for(int i=0;i<customers.Length;i++)
		{
			if(customers[i].GetComponent<CustomerController>().isCloseEnoughToDrinkDelivery==true)
			{
				targetCustomer= customers[i];
				isCustomerClose = true;
			}
		}
		if(isCustomerClose)
		{
			Debug.Log("Drink delivered to customer");
			servedCustomer = targetCustomer;
			checkServeStatus=true;
			targetCustomer.GetComponent<CustomerController>().receiveDrinkOrder();
            DisableThisScript();
		}
		else
		{
			Debug.Log("Drink not delivered to customer");
			resetPosition();
		}
		isDrinkDragged = false;
		foreach (Movmentchecking mvt in Movmentchecking)
		{
			mvt.check = true;
		}
		this.gameObject.tag = initialTag;
	}//checkCorrectDrinkPlacement()

	/// <summary>
    /// Method to reset the position
    /// </summary>
    void resetPosition()
	{
		transform.position = initialPosition;
	}//resetPosition()

	/// <summary>
    /// Method to follow the position
    /// </summary>
	private void followInputPosition()
    {
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f);
        transform.position = _Pos;
    }//followInputPosition()

    #endregion
    #region Timer
    /// <summary>
    /// Method to disable the script
    /// </summary>
    public void DisableThisScript()
    {
        switch(DrinkID)
        {
            case 0: DrinkButtons_0.Instance.DisableDrinkPrepScript(); break;
            case 1: DrinkButtons_1.Instance.DisableDrinkPrepScript(); break;
            case 2: DrinkButtons_2.Instance.DisableDrinkPrepScript(); break;
        }
        // The slot timer is reset only while the stored maximum drink count is above zero.
        int maxCount = PlayerPrefs.GetInt(SharedPreferences.drinksMaxCounts[MapController.selectedRestaurant, 2]);
        if (maxCount > 0)
            ResetTimerValues();
    }//DisableThisScript()

    public void ResetTimerValues()
    {
        isDrinkCompleted = false;
        drinkTimer.fillAmount = 0;
        drinkTimer.gameObject.SetActive(true);
        outline.SetActive(false);
    }//ResetTimerValues()

    public void RunDrinkTimer()
    {
        if(!tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
        {
            if (drinkTimer.fillAmount < 1)
            {
                outline.SetActive(true);
                drinkTimer.fillAmount += (1.0f / prepTime) * Time.deltaTime;
            }
            // fillAmount is an Image value clamped to 1, so the exact comparison is met once the
            // timer fills up.
            if (drinkTimer.fillAmount == 1 && isDrinkCompleted == false)
            {
                isDrinkCompleted = true;
                outline.SetActive(false);
                drinkTimer.gameObject.SetActive(false);
            }
        }
    }//RunDrinkTimer()
    #endregion
}//Class
