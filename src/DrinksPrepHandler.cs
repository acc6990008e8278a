/*
 * Runs one drink station, which fills a glass by stepping sprite frames on a 0.25 s tick with a
 * looping sound until prepTime has passed, then shows the full frame. Once the glass is full and
 * no tutorial is running, pressing this object starts a drag that shares Movmentchecking flags
 * with the other draggables. Dropping it while a customer is flagged close enough hands the drink
 * over and calls DisableThisScript. Update then polls that customer's correct and incorrect flags:
 * either result returns the glass home, and a correct one also empties it and restarts filling. A
 * radial Image timer separately shows progress over the same prepTime.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DrinksPrepHandler : MonoBehaviour
{
    /// <summary>
    /// At least six sprites are needed: 0 to 4 are fill frames and 5 is the full glass.
    /// </summary>
    public Sprite[] animationSprites;
    public float framesPerSecond;
    public AudioSource drinkFillSfx;

    private int animationIndex;
    private float currentTimer;
    private float fillGlassRate;
    /// <summary>
    /// Set after a delivery; while it is true, Update watches servedCustomer's result flags.
    /// </summary>
    private bool checkServeStatus;
    /// <summary>
    /// Raised by the FillGlass coroutine and consumed by Update, so frames advance once per tick
    /// regardless of frame rate.
    /// </summary>
    private bool fillGlass;
    private bool repeatAnimationIndex;
    private bool isDrinkReady;
    private bool isDrinkDragged;
    private Vector3 initialPosition;
    /// <summary>
    /// Restored after every drop, and the press check needs it to equal "drink".
    /// </summary>
    private string initialTag;
    private GameObject servedCustomer;
    private SpriteRenderer spriteRenderer;
    private Sprite emptyCupSprite;
    private GameObject tutorialManager;
    public Movmentchecking[] Movmentchecking;

    public int DrinkID;
    public float prepTime = 5f;
    public Image drinkTimer;
    public GameObject outline;

    private bool isDrinkCompleted;

    private RaycastHit hitInfo;
    private Ray ray;
    private Ray emptyRay = new Ray();
    Vector3 _Pos;

    // Use this for initialization
    void OnEnable()
    {
        // OnEnable runs before Start and on every re-enable, restarting the UI timer empty with
        // the outline hidden. drinkTimer and outline must be assigned.
        ResetTimerValues();
    }

    // Use this for initialization
    void Start()
    {
        animationIndex = 0;
        currentTimer = 0f;
        fillGlassRate = 0.25f;

        // When the speed upgrade is stored as 1, prep time drops by 30%, so 5 s becomes 3.5 s.
        // This happens in Start, so it applies once per component.
        if (PlayerPrefs.GetInt(SharedPreferences.specialUpgrades[MapController.selectedRestaurant, 3], 0) == 1) // Speed Drinks
            prepTime *= 0.7f;

        servedCustomer = null;
        checkServeStatus = false;
        fillGlass = true;
        repeatAnimationIndex = false;
        isDrinkReady = false;
        isDrinkDragged = false;
        initialPosition = transform.position;
        initialTag = transform.tag;
        spriteRenderer = GetComponent<Renderer>() as SpriteRenderer;
        // The starting sprite is kept as the empty-cup image that emptyCup restores.
        emptyCupSprite = spriteRenderer.sprite;
        tutorialManager = GameObject.FindGameObjectWithTag("tutorialManager");

        AudioController.Instance.PlayEffectInLoop(drinkFillSfx);

        StartCoroutine(FillGlass());
    }

    /// <summary>
    /// Each run waits and then starts a new copy of itself, so ticking continues until
    /// StopAllCoroutines runs.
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
        Movmentchecking = GameObject.FindObjectsOfType<Movmentchecking>();

        currentTimer += Time.deltaTime;

        // Set sprite for Last Frame Animation
        if (!isDrinkReady && currentTimer >= prepTime)
        {
            // In the tutorial, finishing the prep ends the tutorial steps and disables the drink
            // through its button before the ready state is set.
            if (tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
            {
                tutorialManager.GetComponent<TutorialControllerCook>().FinishTutorialSteps();
                DisableThisScript();
            }

            isDrinkReady = true;
            Debug.Log("isDrinkReady: " + isDrinkReady);

            // Stopping the coroutines ends the fill ticks, so the full-glass frame stays.
            StopAllCoroutines();
            spriteRenderer.sprite = animationSprites[5];

            AudioController.Instance.StopEffect(drinkFillSfx);
        }

        // Run Fill Glass Animation
        if (!isDrinkReady && fillGlass)
        {
            fillGlass = false;

            spriteRenderer.sprite = animationSprites[animationIndex];
            animationIndex++;

            // Trace: frames show 0, 1, 2, 3, then 4. After frame 3 the index is 4 and the flag
            // turns on, and after frame 4 the flag sends the index back to 3, so the loop runs 3,
            // 4, 3, 4 until ready.
            if (animationIndex == 4 && !repeatAnimationIndex)
                repeatAnimationIndex = true;
            else if (repeatAnimationIndex)
            {
                repeatAnimationIndex = false;
                animationIndex = 3;
            }
        }

        if (isDrinkReady && !tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
            checkPlayerTouch();

        // Each result flag is cleared here, so it is handled once. A correct order also empties
        // the cup, while an incorrect one only returns the glass.
        if (checkServeStatus && servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasDrinkOrderCorrect)
        {
            checkServeStatus = false;
            servedCustomer.GetComponent<CustomerController>().wasDrinkOrderCorrect = false;
            servedCustomer = null;
            resetPosition();
            emptyCup();
        }
        if (checkServeStatus && servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasDrinkOrderInCorrect)
        {
            checkServeStatus = false;
            servedCustomer.GetComponent<CustomerController>().wasDrinkOrderInCorrect = false;
            servedCustomer = null;
            resetPosition();
        }

        RunDrinkTimer();
    }

    void emptyCup()
    {
        Debug.Log("emptyCup()");
        spriteRenderer.sprite = emptyCupSprite;
        animationIndex = 0;
        currentTimer = 0f;
        fillGlassRate = 0.25f;
        fillGlass = true;
        repeatAnimationIndex = false;
        isDrinkReady = false;
        AudioController.Instance.PlayEffectInLoop(drinkFillSfx);
        StartCoroutine(FillGlass());
    }

    void checkPlayerTouch()
    {
        // Only the frame a touch begins or the mouse goes down builds a ray from the pointer;
        // other frames cast emptyRay.
        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began)
            ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
        else if (Input.GetMouseButtonDown(0))
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        else
            ray = emptyRay;

        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject _object = hitInfo.transform.gameObject;
            // Retagging to "drinkOrder" stops this check from matching again while the drag lasts.
            // Drinks need distinct names because the name must match.
            if (_object.tag == "drink" && _object.name == gameObject.name)
            {
                isDrinkDragged = true;
                gameObject.tag = "drinkOrder";
                Debug.Log("isDrinkDragged: " + isDrinkDragged);
            }

        }

        if (Input.GetMouseButton(0) && isDrinkDragged && this.gameObject.GetComponent<Movmentchecking>().check)
        {
            followInputPosition();
            foreach (var script in Movmentchecking)
            {
                script.check = false;
            }
            this.gameObject.GetComponent<Movmentchecking>().check = true;
        }
        // Release is a mouse-up, or no touch while the mouse is not held, so a mouse drag lasts
        // until the button is let go.
        if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0) && Input.touches.Length < 1)
        {
            if (isDrinkDragged)
            {
                checkCorrectDrinkPlacement();
            }
        }
    }

    void checkCorrectDrinkPlacement()
    {
        // With no customers present, the drink snaps back and the drag state is undone at once.
        GameObject[] customers = GameObject.FindGameObjectsWithTag("customer");
        if (customers.Length < 1)
        {
            Debug.Log("No customer");
            resetPosition();
            isDrinkDragged = false;
            foreach (var script in Movmentchecking)
            {
                script.check = true;
            }
            transform.tag = initialTag;
            return;
        }
        bool isCustomerClose = false;
        GameObject targetCustomer = null;
        // If several customers are close enough, the last one in the array is served.
        for (int i = 0; i < customers.Length; i++)
        {
            if (customers[i].GetComponent<CustomerController>().isCloseEnoughToDrinkDelivery)
            {
                targetCustomer = customers[i];
                isCustomerClose = true;
            }
        }

        if (isCustomerClose)
        {
            Debug.Log("Drink delivered to customer");
            servedCustomer = targetCustomer;
            checkServeStatus = true;
            // The glass is not moved back here; it stays where it was dropped until Update sees
            // the customer's result.
            targetCustomer.GetComponent<CustomerController>().receiveDrinkOrder();
            DisableThisScript();
        }
        else
        {
            Debug.Log("Drink not delivered to customer");
            resetPosition();
        }

        foreach (var script in Movmentchecking)
        {
            script.check = true;
        }
        isDrinkDragged = false;
        transform.tag = initialTag;
    }

    void resetPosition()
    {
        transform.position = initialPosition;
    }

    void followInputPosition()
    {
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f);
        transform.position = _Pos;
    }

    public void DisableThisScript()
    {
        // Calls the matching button instance for DrinkID 0, 1 or 2; any other ID skips this step.
        if (DrinkID == 0)
            DrinkButtons_0.Instance.DisableDrinkPrepScript();
        else if (DrinkID == 1)
            DrinkButtons_1.Instance.DisableDrinkPrepScript();
        else if (DrinkID == 2)
            DrinkButtons_2.Instance.DisableDrinkPrepScript();

        // The UI timer is rearmed only when this restaurant's stored count at index 2 is above
        // zero.
        if (PlayerPrefs.GetInt(SharedPreferences.drinksMaxCounts[MapController.selectedRestaurant, 2], 0) > 0)
            ResetTimerValues();
    }

    public void ResetTimerValues()
    {
        isDrinkCompleted = false;
        drinkTimer.fillAmount = 0f;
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
                // Adds deltaTime/prepTime each frame. With prepTime 5 at 60 fps that is about
                // 0.0033 per frame, reaching 1 after about 5 s. Image clamps fillAmount to 0–1, so
                // the exact comparison with 1 below is met.
                drinkTimer.fillAmount += 1 / prepTime * Time.deltaTime;
            }

            // isDrinkCompleted makes the hide run once until ResetTimerValues clears it.
            if (drinkTimer.fillAmount == 1 && !isDrinkCompleted)
            {
                isDrinkCompleted = true;
                outline.SetActive(false);
                drinkTimer.gameObject.SetActive(false);
            }
        }
    }
}
