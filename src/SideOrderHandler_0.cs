/*
 * Runs the side-order station. A click on it, when the level is unlocked,
 * sideOrderInfo[0].CanCreate is true and its lock allows input, does three things. It starts the
 * station animation, spawns a hidden sideOrderPrefab into the first empty placement spot, and
 * starts a UI fill timer. The static cookingTime is shared with SideOrderCookHandler_0, which
 * decides when each spawned order is cooked.
 */
using UnityEngine;
using UnityEngine.UI;

public class SideOrderHandler_0 : MonoBehaviour
{
    public static float cookingTime = 8f;
    public GameObject sideOrderPrefab;
    public GameObject[] sideOrderPlacements;
    public Sprite[] animationSprites;

    public float framesPerSecond;

    private float currentTimer;
    private bool didUserPlaceSideOrder;
    private SpriteRenderer spriteRenderer;
    private Sprite originalSprite;
    private Animator anim;

    private GameObject tutorialManager;

    public Image TimerImage;
    public GameObject Outline;
    private bool isOrderReady;
    private bool canStartTimer;

    private RaycastHit hitInfo;
    private Ray ray;

    void Start()
    {
        currentTimer = 0.0f;
        if(PlayerPrefs.GetInt(SharedPreferences.specialUpgrades[MapController.selectedRestaurant, 2], 0) == 1)
        {
            // 8 × 0.7 gives 5.6 s when the special upgrade saved for this restaurant is 1.
            cookingTime = 8f * 0.7f;
        }
        didUserPlaceSideOrder = false;
        spriteRenderer = GetComponent<Renderer>() as SpriteRenderer;
        originalSprite = spriteRenderer.sprite;
        anim = GetComponent<Animator>();
        anim.enabled = false;
        tutorialManager = GameObject.FindGameObjectWithTag("tutorialManager");

        ResetTimerValues();
    }

    // Update is called once per frame
    void Update()
    {
        managePlayerTouch();

        if (didUserPlaceSideOrder)
        {
            currentTimer += Time.deltaTime;
            // The animation stops after cookingTime, and the original sprite is restored.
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
        // TouchDetection (multiple & single)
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
            return;
        }

        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject hitObject = hitInfo.transform.gameObject;
            if (hitObject.tag == "sideOrderDish" && hitObject.name == this.gameObject.name && LevelsController.selectedLevel >= GameData.unlockSideOrderAtLevel && MainGameController.sideOrderInfo[0].CanCreate && gameObject.GetComponent<Movmentchecking>().check)
            {
                currentTimer = 0.0f;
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
        // If no spot is empty, this stays -1 and the parenting below throws. The count has already
        // been raised by then.
        int sideOrderArrayID = -1;

        canStartTimer = true;

        // for placing multiple dishes in sideOrder
        for (int sideOrderIndex = 0; sideOrderIndex < sideOrderPlacements.Length; sideOrderIndex++)
		{
			if (sideOrderPlacements[sideOrderIndex].GetComponent<SideOrderPlacementHandler_0>().isSideOrderSpotEmpty)
			{
				Debug.LogError("inside IF condition.");
				sideOrderArrayID = sideOrderIndex;
				break;
			}
		}

        MainGameController.sideOrderInfo[sideOrderID].CurrentCount += 1;
		int CurrentCount = MainGameController.sideOrderInfo[sideOrderID].CurrentCount;
		int MaxCount = MainGameController.sideOrderInfo[sideOrderID].MaxCount;

		// With MaxCount 2, the second placement sets CanCreate to false. A correct serve in
		// SideOrderCookHandler_0 lowers the count and sets it true again.
		if (CurrentCount >= MaxCount)
		{
			MainGameController.sideOrderInfo[sideOrderID].CanCreate = false;
		}

        GameObject sideOrderInstance = Instantiate(sideOrderPrefab, new Vector3(0f, 0f, 0f), Quaternion.Euler(90f, 180f, 0f));
        sideOrderInstance.transform.parent = sideOrderPlacements[sideOrderArrayID].transform;
        sideOrderInstance.GetComponentInParent<SideOrderPlacementHandler_0>().isSideOrderSpotEmpty = false;
        sideOrderInstance.transform.localPosition = Vector3.zero;
        // SideOrderCookHandler_0 raycasts for this tag and this name, the spot index. The renderer
        // stays hidden until the order is cooked.
        sideOrderInstance.tag = "sideOrder";
        sideOrderInstance.name = sideOrderArrayID.ToString();
        sideOrderInstance.GetComponent<Renderer>().enabled = false;
        if(LevelsController.selectedLevel == GameData.unlockSideOrderAtLevel && tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
        {
        }
    }

    public void ResetTimerValues()
    {
        // This is the idle state: empty fill, timer image shown, outline hidden.
        isOrderReady = false;
        canStartTimer = false;
        TimerImage.fillAmount = 0.0f;
        TimerImage.gameObject.SetActive(true);
        Outline.SetActive(false);
    }

    public void RunSideOrderTimer()
    {
        // The timer is paused for the whole time a cook tutorial is active.
        if(!tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
        {
            if (canStartTimer && TimerImage.fillAmount < 1f)
            {
                isOrderReady = false;
                Outline.SetActive(true);
                // The fill grows by deltaTime / cookingTime. With cookingTime 8 it reaches 1 after
                // about 8 s. Image clamps fillAmount to 1, so the exact equality below can be met.
                TimerImage.fillAmount += 1.0f / (cookingTime) * Time.deltaTime;
            }

            // Once full, the timer resets to 0 and stops until the next placement sets
            // canStartTimer.
            if ((TimerImage.fillAmount == 1f) && isOrderReady == false)
            {
                isOrderReady = true;
                canStartTimer = false;
                Outline.SetActive(false);
                TimerImage.fillAmount = 0.0f;
            }
        }
    }
}
