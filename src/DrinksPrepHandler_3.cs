/*
 * Runs one drink station: a cup fills over prepTime seconds with a looping sprite animation and
 * sound, and the player can then drag the full cup to a customer. Start and emptyCup both start
 * the FillGlass coroutine, which raises fillGlass every quarter second, and Update spends each
 * raised flag on one animation frame until currentTimer reaches prepTime. Once the cup is full,
 * checkPlayerTouch handles pick-up, drag and drop, and checkCorrectDrinkPlacement hands the cup to
 * a customer in range. Update then polls that customer's verdict: a correct order empties and
 * refills the cup, and a wrong one only sends it back. A UI fill bar, which pauses during the
 * tutorial, tracks the same prepTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DrinksPrepHandler_3 : MonoBehaviour
{
    /// <summary>
    /// Needs at least six sprites: indices 0 to 4 are fill frames, and index 5 is the full glass
    /// shown once the drink is ready.
    /// </summary>
    public Sprite[] animationSprites;
    public float framesPerSecond;
    public AudioSource drinkFillSfx;

    private int animationIndex = 0;
    private float currentTimer = 0;
    /// <summary>
    /// Seconds between animation frames; FillGlass waits this long before it raises fillGlass.
    /// </summary>
    private float fillGlassRate;
    /// <summary>
    /// Set once a drink is handed over; Update keeps polling the served customer until it reports a
    /// correct or wrong order.
    /// </summary>
    private bool checkServeStatus = false;
    private bool fillGlass;
    /// <summary>
    /// Toggles on the last two fill frames, so the animation alternates between sprites 3 and 4
    /// until the drink is ready.
    /// </summary>
    private bool repeatAnimationIndex = false;
    private bool isDrinkReady = false;
    private bool isDrinkDragged = false;
    private Vector3 initialPosition;
    /// <summary>
    /// Restored after each drop, because picking the cup up retags it as drinkOrder.
    /// </summary>
    private string initialTag;
    private GameObject servedCustomer;
    private SpriteRenderer spriteRenderer;
    private Sprite emptyCupSprite;
    private GameObject tutorialManager;
    /// <summary>
    /// Holds every Movmentchecking in the scene and is refreshed each frame; clearing their check
    /// flags during a drag stops other items from following the pointer.
    /// </summary>
    public Movmentchecking[] Movmentchecking;

    public int DrinkID;
    public float prepTime = 5;
    public Image drinkTimer;
    public GameObject outline;
    private bool isDrinkCompleted = false;

    private Ray emptyRay = new Ray();
    private RaycastHit hitInfo;
    private Ray ray;
    private Vector3 _Pos;

    /// <summary>
    /// OnEnable runs before Start and again on every re-enable, so drinkTimer and outline must
    /// already be assigned for the bar reset.
    /// </summary>
    private void OnEnable()
    {
        ResetTimerValues();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Init variables
        animationIndex = 0;
        currentTimer = 0f;
        fillGlassRate = .25f;

        // apply upgrades rate etc.
        if (PlayerPrefs.GetInt(SharedPreferences.specialUpgrades[MapController.selectedRestaurant, 3], 0) == 1)
        {
            // The special upgrade cuts preparation by 30%, e.g. 5 s becomes 3.5 s; RunDrinkTimer
            // divides by the same prepTime, so the bar stays in step.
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
        //Cup Sprite is updated when drinks are served, need initial empty one saved
        emptyCupSprite = spriteRenderer.sprite;
        // Update and RunDrinkTimer read this every frame, so the scene needs an object tagged
        // tutorialManager.
        tutorialManager = GameObject.FindGameObjectWithTag("tutorialManager");

        AudioController.Instance.PlayEffectInLoop(drinkFillSfx);
        StartCoroutine(FillGlass());
    }

    /// <summary>
    /// Each run waits fillGlassRate, raises fillGlass and starts a new copy of itself, so it keeps
    /// ticking until StopAllCoroutines ends the chain.
    /// </summary>
    IEnumerator FillGlass()
    {
        yield return new WaitForSeconds(fillGlassRate);
        fillGlass = true;
        StartCoroutine(FillGlass());
    }

    // Update is called once per frame
    void Update()
    {
        Movmentchecking = FindObjectsOfType<Movmentchecking>();
        // This timer advances during the tutorial too, unlike the UI bar in RunDrinkTimer.
        currentTimer += Time.deltaTime;

        if (!isDrinkReady)
        {
            if (currentTimer >= prepTime)
            {
                // In the tutorial, a finished drink completes the tutorial steps instead of
                // waiting for a serve.
                if (tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
                {
                    tutorialManager.GetComponent<TutorialControllerBake>().FinishTutorialSteps();
                    DisableThisScript();
                }
                isDrinkReady = true;
                Debug.Log("isDrinkReady: " + isDrinkReady);

                //stop fill loop of sprites
                StopAllCoroutines();
                //display completely filled glass sprite
                spriteRenderer.sprite = animationSprites[5];
                AudioController.Instance.StopEffect(drinkFillSfx);
            }

            // Only one frame is drawn per fillGlass tick, so the animation speed follows
            // fillGlassRate rather than the frame rate.
            if (!isDrinkReady && fillGlass)
            {
                fillGlass = false;
                spriteRenderer.sprite = animationSprites[animationIndex];
                animationIndex++;

                // Trace: sprites 0 to 3 are drawn, the index reaches 4 and the flag is set; sprite
                // 4 is drawn, the index becomes 5, and the else branch drops it back to 3; after
                // that 3, 4, 3, 4 repeat, so index 5 is never drawn here.
                if (animationIndex == 4 && !repeatAnimationIndex)
                {
                    repeatAnimationIndex = true;
                }
                else if (repeatAnimationIndex)
                {
                    repeatAnimationIndex = false;
                    animationIndex = 3;
                }
            }

        }

        if (isDrinkReady)
        {
            if (!tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
            {
                checkPlayerTouch();
            }
        }

        if (checkServeStatus)
        {
            // A correct order clears the customer's flag so it is read only once, returns the cup
            // home and starts a fresh fill.
            if (servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasDrinkOrderCorrect)
            {
                checkServeStatus = false;
                servedCustomer.GetComponent<CustomerController>().wasDrinkOrderCorrect = false;
                servedCustomer = null;

                resetPosition();
                emptyCup();
            }

            // A wrong order only returns the cup, which stays full and can be dragged again.
            if (servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasDrinkOrderInCorrect)
            {
                checkServeStatus = false;
                servedCustomer.GetComponent<CustomerController>().wasDrinkOrderInCorrect = false;
                servedCustomer = null;

                resetPosition();
            }
        }

        RunDrinkTimer();
    }

    /// <summary>
    /// Restores the filling state that Start set up; the prepTime upgrade stays applied.
    /// </summary>
    private void emptyCup()
    {
        Debug.Log("emptyCup()");
        //display empty cup sprite
        spriteRenderer.sprite = emptyCupSprite;
        //reset values
        animationIndex = 0;
        currentTimer = 0f;
        fillGlassRate = .25f;
        fillGlass = true;
        repeatAnimationIndex = false;
        isDrinkReady = false;
        AudioController.Instance.PlayEffectInLoop(drinkFillSfx);
        StartCoroutine(FillGlass());
    }

    private void checkPlayerTouch()
    {
        // Only the frame of a new touch or mouse press aims the ray at the pointer, so a drag can
        // begin only on a press.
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
            GameObject selectedObject = hitInfo.transform.gameObject;
            if (selectedObject.tag == "drink" && selectedObject.name == gameObject.name)   //this selected cup is of this serving Area
            {
                isDrinkDragged = true;
                // Retagging stops this cup from matching the drink tag on later raycasts until the
                // drop restores initialTag.
                gameObject.tag = "drinkOrder";
                Debug.Log("isDrinkDragged: " + isDrinkDragged);
            }
        }

        if (Input.GetMouseButton(0))
        {
            // The drag needs this object's own check flag; after moving, the code clears every
            // other flag and sets its own again, so only one item follows the pointer.
            if (isDrinkDragged && gameObject.GetComponent<Movmentchecking>().check)
            {
                followInputPosition();
                foreach (Movmentchecking script in Movmentchecking)
                {
                    script.check = false;
                }
                gameObject.GetComponent<Movmentchecking>().check = true;
            }
        }
        // With no touches this is true once the mouse is not held, so a mouse drag ends the frame
        // the button is let go.
        if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0) && Input.touches.Length < 1)
        {
            if (isDrinkDragged)
            {
                checkCorrectDrinkPlacement();
            }
        }
    }

    private void checkCorrectDrinkPlacement()
    {
        GameObject[] customers = GameObject.FindGameObjectsWithTag("customer");
        // With no customers, the cup goes straight home and all drag locks are released.
        if (customers.Length < 1)
        {
            Debug.Log("No customer");
            resetPosition();
            isDrinkDragged = false;
            foreach (Movmentchecking script in Movmentchecking)
            {
                script.check = true;
            }
            transform.tag = initialTag;
            return;
        }
        bool customerFound = false;
        GameObject foundCustomer = null;
        // If several customers are close enough, the last one in the array is served.
        for (int i = 0; i < customers.Length; i++)
        {
            if (customers[i].GetComponent<CustomerController>().isCloseEnoughToDrinkDelivery)
            {
                foundCustomer = customers[i];
                customerFound = true;
            }
        }
        if (customerFound == true)
        {
            Debug.Log("Drink delivered to customer");
            // The cup is not moved back here; Update waits for the customer's verdict before
            // resetting it.
            servedCustomer = foundCustomer;
            checkServeStatus = true;
            foundCustomer.GetComponent<CustomerController>().receiveDrinkOrder();
            // The serve hands control back to the drink button.
            DisableThisScript();
        }
        else
        {
            Debug.Log("Drink not delivered to customer");
            resetPosition();
        }
        isDrinkDragged = false;
        foreach (Movmentchecking script in Movmentchecking)
        {
            script.check = true;
        }
        transform.tag = initialTag;
    }

    private void resetPosition()
    {
        transform.position = initialPosition;
    }

    private void followInputPosition()
    {
        // Follows the mouse position, keeping x and y and pinning z at -0.5.
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _Pos = new Vector3(_Pos.x, _Pos.y, -.5f);
        transform.position = _Pos;
    }

    #region Drink Timer
    public void DisableThisScript()
    {
        // DrinkID chooses which drink button is told; IDs other than 0, 1 and 2 notify none.
        switch (DrinkID)
        {
            case 0:
                DrinkButtons_0.Instance.DisableDrinkPrepScript();
                break;

            case 1:
                DrinkButtons_1.Instance.DisableDrinkPrepScript();
                break;

            case 2:
                DrinkButtons_2.Instance.DisableDrinkPrepScript();
                break;
        }
        int multiDrink = PlayerPrefs.GetInt(SharedPreferences.drinksMaxCounts[MapController.selectedRestaurant, 2], 0);
        // With a multi-drink count above zero, the timer bar is shown again from empty.
        if (multiDrink > 0)
        {
            ResetTimerValues();
        }
    }

    public void ResetTimerValues()
    {
        isDrinkCompleted = false;
        drinkTimer.fillAmount = 0;
        drinkTimer.gameObject.SetActive(true);
        outline.SetActive(false);
    }

    /// <summary>
    /// Fills the bar by deltaTime / prepTime each frame, e.g. with prepTime 5 it gains 0.2 per
    /// second and is full after about five seconds.
    /// </summary>
    public void RunDrinkTimer()
    {
        if (!tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
        {
            if (drinkTimer.fillAmount < 1)
            {
                outline.SetActive(true);
                drinkTimer.fillAmount += (1 / prepTime) * Time.deltaTime;
            }
            // Image clamps fillAmount to 1, so this equality is reached; isDrinkCompleted makes
            // the hide run once per fill.
            if (drinkTimer.fillAmount == 1 && !isDrinkCompleted)
            {
                isDrinkCompleted = true;
                outline.SetActive(false);
                drinkTimer.gameObject.SetActive(false);
            }
        }
    }
    #endregion
}
