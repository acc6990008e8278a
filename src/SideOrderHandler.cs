/*
 * Runs the side order station. A press on it creates a side order in the first free placement
 * spot, plays the animator for cookingTime and fills a radial timer image. Creation needs the
 * unlock level, sideOrderInfo[0].CanCreate and this object's Movmentchecking.check. Each creation
 * raises the shared CurrentCount and clears CanCreate once it reaches MaxCount. The timer fill
 * advances only while the cook tutorial is inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class SideOrderHandler : MonoBehaviour
{
    public GameObject sideOrderPrefab;
    public GameObject[] sideOrderPlacements;

    public Sprite[] animationSprites;
    public float framesPerSecond;

    /// <summary>
    /// Static and shared by every instance and by SideOrderCookHandler; with the speed upgrade
    /// each Start sets it to 70% of 8 s, 5.6 s.
    /// </summary>
    public static float cookingTime = 8.0f;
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

    RaycastHit hitInfo;
    Ray ray;
    void Start()
    {
        currentTimer = 0;
        // The key comes from specialUpgrades at this restaurant, slot 2, and a stored 1 enables
        // it. Without the upgrade, cookingTime is not written here and keeps whatever value the
        // static already holds.
        if (PlayerPrefs.GetInt(SharedPreferences.specialUpgrades[MapController.selectedRestaurant, 2], 0) == 1)
        {
            cookingTime = 8.0f * 0.7f;
        }
        didUserPlaceSideOrder = false;
        spriteRenderer = GetComponent(typeof(Renderer)) as SpriteRenderer;
        originalSprite = spriteRenderer.sprite;
        anim = GetComponent(typeof(Animator)) as Animator;
        // The animator starts off, so the original sprite shows until a side order is placed.
        anim.enabled = false;
        tutorialManager = GameObject.FindGameObjectWithTag("tutorialManager");
        ResetTimerValues();
    }
    void Update()
    {
        managePlayerTouch();
        if (didUserPlaceSideOrder)
        {
            currentTimer += Time.deltaTime;
            // Once cookingTime passes, the animation stops and the sprite returns; only a new
            // press restarts it.
            if (currentTimer >= cookingTime)
            {
                didUserPlaceSideOrder = false;
                anim.enabled = false;
                spriteRenderer.sprite = originalSprite;
            }
        }
        RunSideOrderTimer();
    }
    private void managePlayerTouch()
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
            return;
        }
        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject objectHit = hitInfo.transform.gameObject;
            if (objectHit.tag == "sideOrderDish" && objectHit.name == gameObject.name &&
                LevelsController.selectedLevel >= GameData.unlockSideOrderAtLevel && MainGameController.sideOrderInfo[0].CanCreate && gameObject.GetComponent<Movmentchecking>().check)
            {
                currentTimer = 0;
                didUserPlaceSideOrder = true;
                anim.enabled = true;
                placeSideOrder();
            }
        }
    }
    private void placeSideOrder()
    {
        Debug.Log("SideOrder placed for cooking");
        int sideOrderID = 0;
        int sideOrderPlacementID = -1;
        canStartTimer = true;
        // The first empty spot wins. If none is free, sideOrderPlacementID stays -1 and the parent
        // lookup below throws, so MaxCount must not exceed the number of spots.
        for (int i = 0; i < sideOrderPlacements.Length; i++)
        {
            if (sideOrderPlacements[i].GetComponent<SideOrderPlacementHandler>().isSideOrderSpotEmpty)
            {
                sideOrderPlacementID = i;
                break;
            }
        }
        // Example: with MaxCount 2, CurrentCount goes from 1 to 2, reaches the limit and clears
        // CanCreate. A correct serve in SideOrderCookHandler lowers the count and reopens it.
        MainGameController.sideOrderInfo[sideOrderID].CurrentCount++;
        int storageCount = MainGameController.sideOrderInfo[sideOrderID].CurrentCount;
        int storageMax = MainGameController.sideOrderInfo[sideOrderID].MaxCount;
        if (storageCount >= storageMax)
        {
            MainGameController.sideOrderInfo[sideOrderID].CanCreate = false;
        }
        GameObject sideOrderInstance = Instantiate(sideOrderPrefab, new Vector3(0, 0, 0), Quaternion.Euler(90, 180, 0));
        sideOrderInstance.transform.parent = sideOrderPlacements[sideOrderPlacementID].transform;
        // The spot is marked taken at once, so the next placement picks a different one.
        sideOrderInstance.GetComponentInParent<SideOrderPlacementHandler>().isSideOrderSpotEmpty = false;
        sideOrderInstance.transform.localPosition = Vector3.zero;
        sideOrderInstance.tag = "sideOrder";
        // Naming by spot index gives each side order a distinct name for the name match on press.
        sideOrderInstance.name = sideOrderPlacementID.ToString();
        // Hidden at creation; the renderer is turned back on once the cooking time has passed.
        sideOrderInstance.GetComponent<Renderer>().enabled = false;

        if (LevelsController.selectedLevel == GameData.unlockSideOrderAtLevel &&
            tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
        {
            tutorialManager.GetComponent<TutorialControllerCook>().StopSideOrderTutorial();
        }
    }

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
        // While the cook tutorial runs, the fill freezes but is not reset.
        if (!tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
        {
            if (canStartTimer && TimerImage.fillAmount < 1f)
            {
                isOrderReady = false;
                Outline.SetActive(true);
                // The fill grows by deltaTime / cookingTime. At 60 fps with 8 s, that is about
                // 0.0021 per frame, reaching 1 after about 8 s.
                TimerImage.fillAmount += 1f / cookingTime * Time.deltaTime;
            }
            // Image clamps fillAmount to 1, so this exact test is met. The fill then drops to 0
            // and waits for the next placement.
            if (TimerImage.fillAmount == 1f && !isOrderReady)
            {
                isOrderReady = true;
                canStartTimer = false;
                Outline.SetActive(false);
                TimerImage.fillAmount = 0;
            }
        }
    }
}
