/*
 * Acts as the side order station: a press on it starts a side order on the first free placement
 * spot and plays a cooking animation for cookingTime. It also fills a timer image over the same
 * time when no tutorial is active. The static cookingTime is shared with SideOrderCookHandler_3,
 * which uses it to decide when a placed side order is ready. Placement counts are kept in entry 0
 * of MainGameController.sideOrderInfo and block new presses once the maximum is reached.
 */
using UnityEngine;
using UnityEngine.UI;

public class SideOrderHandler_3 : MonoBehaviour
{
    public GameObject sideOrderPrefab;

    public GameObject[] sideOrderPlacements;

    public Sprite[] animationSprites;
    public float framesPerSecond;
    /// <summary>
    /// Static, so every instance and SideOrderCookHandler_3 read the same value. Start shortens it
    /// to 6 * 0.7 = 4.2 seconds when the upgrade flag is 1.
    /// </summary>
    public static float cookingTime = 6f;
    private float currentTimer;

    private bool didUserPlaceSideOrder;

    private SpriteRenderer spriteRenderer;
    private Sprite originalSprite;

    private Animator anim;

    private GameObject tutorialManager;

    public Image TimerImage;
    public GameObject Outline;

    /// <summary>
    /// canStartTimer is set when a side order is placed and cleared when the fill completes.
    /// isOrderReady stops the completion step from running again on later frames.
    /// </summary>
    private bool isOrderReady = false, canStartTimer = false;

    RaycastHit hitInfo;
    Ray ray;

    // Start is called before the first frame update
    void Start()
    {
        currentTimer = 0f;
        
        // The upgrade flag is looked up for the selected restaurant in column 2 of the upgrade key
        // table and defaults to 0.
        if (PlayerPrefs.GetInt(SharedPreferences.specialUpgrades[MapController.selectedRestaurant, 2], 0) == 1)
        {
            cookingTime = 6f * 0.7f;
        }

        didUserPlaceSideOrder = false;
        spriteRenderer = GetComponent<Renderer>() as SpriteRenderer;
        originalSprite = spriteRenderer.sprite;

        anim = GetComponent<Animator>();
        // The animator stays off until a side order is placed, so the station shows its original
        // sprite.
        anim.enabled = false;

        tutorialManager = GameObject.FindGameObjectWithTag("tutorialManager");
        ResetTimerValues();
    }

    // Update is called once per frame
    void Update()
    {
        managePlayerTouch();

        // After cookingTime has passed, the animation stops and the sprite is restored. A new
        // press restarts the count from 0.
        if (didUserPlaceSideOrder)
        {
            currentTimer += Time.deltaTime;
            if (currentTimer >= cookingTime)
            {
                didUserPlaceSideOrder = false;
                anim.enabled = false;
                spriteRenderer.sprite = originalSprite;
            }
        }
        RunSideOrderTimer();
    }

    void managePlayerTouch()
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
            // No new press this frame, so nothing is picked.
            return;
        }

        if (Physics.Raycast(ray, out hitInfo))
        {

            GameObject pickedItem = hitInfo.transform.gameObject;

            // A press starts a side order only when all of these hold: the hit object is this
            // station by tag and name, the level has side orders unlocked, the count is below the
            // maximum, and no other object holds the drag lock.
            if (pickedItem.tag == "sideOrderDish" && pickedItem.name == gameObject.name && LevelsController.selectedLevel >= GameData.unlockSideOrderAtLevel && MainGameController.sideOrderInfo[0].CanCreate == true && gameObject.GetComponent<Movmentchecking>().check==true)
            {
                currentTimer = 0f;
                didUserPlaceSideOrder = true;
                anim.enabled = true;
                placeSideOrder();
            }
        }
    }

    void placeSideOrder()
    {
        Debug.Log("SideOrder placed for cooking");

        int sideOrderID = 0;

        // The first empty spot in array order is used.
        int freePlacement = -1;
        canStartTimer = true;
        for (int i = 0; i < sideOrderPlacements.Length; i++)
        {
            if (sideOrderPlacements[i].GetComponent<SideOrderPlacementHandler_3>().isSideOrderSpotEmpty)
            {
                freePlacement = i;
                break;
            }
        }

        // For example, with MaxCount 2 the second placement brings the count to 2 and clears
        // CanCreate. This blocks new presses until a correct serve in SideOrderCookHandler_3
        // lowers the count and sets CanCreate again.
        MainGameController.sideOrderInfo[sideOrderID].CurrentCount += 1;
        int currentCount = MainGameController.sideOrderInfo[sideOrderID].CurrentCount;
        int maxCount = MainGameController.sideOrderInfo[sideOrderID].MaxCount;
        if (currentCount >= maxCount)
        {
            MainGameController.sideOrderInfo[sideOrderID].CanCreate = false;
        }

        // Each new side order is rotated by 90 and 180 degrees, placed at the origin of its spot
        // and marks that spot as taken.
        GameObject newDish = Instantiate(sideOrderPrefab, new Vector3(0f, 0f, 0f), Quaternion.Euler(90f, 180f, 0));
        newDish.transform.parent = sideOrderPlacements[freePlacement].transform;
        newDish.GetComponentInParent<SideOrderPlacementHandler_3>().isSideOrderSpotEmpty = false;
        newDish.transform.localPosition = Vector3.zero;
        newDish.tag = "sideOrder";
        // The spot index becomes the name that SideOrderCookHandler_3 matches when picking the
        // side order.
        newDish.name = freePlacement.ToString();
        newDish.GetComponent<Renderer>().enabled = false;

        // Placing a side order on the unlocking level during an active tutorial ends the side
        // order tutorial.
        if (LevelsController.selectedLevel == GameData.unlockSideOrderAtLevel && tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
        {
            tutorialManager.GetComponent<TutorialControllerBake>().StopSideOrderTutorial();
        }
    }


    /// <summary>
    /// Puts the timer image back to empty and visible and hides the outline. Start calls this
    /// before the first frame.
    /// </summary>
    public void ResetTimerValues()
    {
        isOrderReady = false;
        canStartTimer = false;
        TimerImage.fillAmount = 0;
        TimerImage.gameObject.SetActive(true);
        Outline.SetActive(false);
    }

    public void RunSideOrderTimer()
    {
        // The timer image does not advance while a tutorial is active.
        if (!tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
        {
            if (canStartTimer && TimerImage.fillAmount < 1)
            {
                isOrderReady = false;
                Outline.SetActive(true);
                // Each frame adds deltaTime / cookingTime. For example, with a cookingTime of 6 at
                // 60 frames per second, each frame adds 1/360, so the bar fills in about 6
                // seconds.
                TimerImage.fillAmount = TimerImage.fillAmount + (1f / cookingTime * Time.deltaTime);
            }

            // The exact test for 1 works because Image.fillAmount is clamped to the range 0 to 1.
            // The last step lands on 1, and the bar then resets to empty and waits for the next
            // placement.
            if ((TimerImage.fillAmount == 1) && !isOrderReady)
            {
                isOrderReady = true;
                canStartTimer = false;
                Outline.SetActive(false);
                TimerImage.fillAmount = 0f;
            }
        }
    }
}
