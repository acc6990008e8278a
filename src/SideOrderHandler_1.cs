/*
 * A side-order station the player taps to start cooking. Each tap spawns a hidden side order into
 * the first empty placement, counts it in entry 0 of sideOrderInfo, and plays the animator for
 * cookingTime seconds. While not in the tutorial, a UI timer image fills over the same span.
 * SideOrderCookHandler_1 reads the same static cookingTime to decide when its object appears.
 * Start captures the sprite, animator and tutorial manager that Update and the timer rely on.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SideOrderHandler_1 : MonoBehaviour {

	public GameObject sideOrderPrefab;

	public GameObject[] sideOrderPlacements;

	public Sprite[] animationSprites;

    public float framesPerSecond;

    private float currentTimer;

	/// <summary>
	/// This is static, so it is shared by every station and by SideOrderCookHandler_1. Each Start
	/// with the upgrade sets it to 70% of 3 seconds, 2.1 seconds.
	/// </summary>
	public static float cookingTime=3f;

	/// <summary>
	/// Set on a valid tap and cleared when cookingTime elapses, which stops the animation.
	/// </summary>
	private bool didUserPlaceSideOrder;

	private SpriteRenderer spriteRenderer;

	/// <summary>
	/// Restored when the animation stops, so the station shows its idle sprite.
	/// </summary>
	private Sprite originalSprite;
	Animator anim;

	private GameObject tutorialManager;

	public Image TimerImage;
	public GameObject Outline;
	/// <summary>
	/// canStartTimer starts the UI fill, and isOrderReady keeps the completion step from repeating.
	/// </summary>
	bool isOrderReady;
	bool canStartTimer;

	private RaycastHit hitInfo;

	private Ray ray;

	void Start () {
		currentTimer = 0f;
		// Without the upgrade, nothing here resets the static field, so it keeps whatever value it
		// last had.
		if (PlayerPrefs.GetInt(SharedPreferences.specialUpgrades[MapController.selectedRestaurant, 2], 0) == 1)
		{
			cookingTime = 3f * 0.7f;
		}
		didUserPlaceSideOrder = false;
         spriteRenderer = GetComponent<Renderer>() as SpriteRenderer;
        originalSprite = spriteRenderer.sprite;
		anim = GetComponent<Animator>();
        // The animator stays off until a tap starts cooking.
        this.anim.enabled = false;
		tutorialManager = GameObject.FindGameObjectWithTag ("tutorialManager");
		ResetTimerValues();
	}
	
	void Update () {
        managePlayerTouch();

		if (didUserPlaceSideOrder) {
			
			currentTimer += Time.deltaTime;

			if (currentTimer >= cookingTime) {

				didUserPlaceSideOrder = false;

				anim.enabled = false;

				spriteRenderer.sprite = originalSprite;

			}

		}

		RunSideOrderTimer();

	}

    private void managePlayerTouch()
    {

        // Without a fresh touch or click this returns at once, so no ray is cast on other frames.
        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began)
            ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
        else if (Input.GetMouseButtonDown(0)) {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        } else return;


        if (Physics.Raycast(ray, out hitInfo)) {
            GameObject objectHit = hitInfo.transform.gameObject;
			// A tap starts cooking only on this station, once side orders are unlocked for the
			// level, while entry 0 can still be created and while no other object holds the
			// movement lock.
			if (objectHit.tag == "sideOrderDish" && objectHit.name == this.gameObject.name && LevelsController.selectedLevel >= GameData.unlockSideOrderAtLevel && MainGameController.sideOrderInfo [0].CanCreate && this.gameObject.GetComponent<Movmentchecking>().check)
			{
                currentTimer = 0f;

                didUserPlaceSideOrder = true;
                this.anim.enabled=true;
                placeSideOrder();
            }
        }
    }

	/// <summary>
	/// Picks the first empty placement, counts the new order and spawns it there.
	/// </summary>
	private void placeSideOrder(){
		
		Debug.Log ("SideOrder placed for cooking");
		int sideOrderID = 0;
		int placementIndex = -1;
		canStartTimer = true;
		for (int i = 0; i < sideOrderPlacements.Length; i++) {
			if (sideOrderPlacements [i].GetComponent<SideOrderPlacementHandler_1> ().isSideOrderSpotEmpty) {
				placementIndex = i;
				break;
			}
		}

		MainGameController.sideOrderInfo [sideOrderID].CurrentCount++;
		int currentCount = MainGameController.sideOrderInfo [sideOrderID].CurrentCount;
		int maxCount = MainGameController.sideOrderInfo [sideOrderID].MaxCount;

		// For example, with a MaxCount of 3, a count going from 2 to 3 blocks further taps until a
		// served side order lowers it again.
		if ( currentCount >= maxCount) {
			MainGameController.sideOrderInfo [sideOrderID].CanCreate=false;
		}

		GameObject newSideOrder = Instantiate (sideOrderPrefab, new Vector3 (0f, 0f, 0f), Quaternion.Euler(90f,180f,0f));

		// Parenting before the lookup below lets GetComponentInParent find the chosen spot.
		newSideOrder.transform.parent = sideOrderPlacements [placementIndex].transform;

		newSideOrder.GetComponentInParent<SideOrderPlacementHandler_1> ().isSideOrderSpotEmpty = false;
		
		newSideOrder.transform.localPosition = Vector3.zero;

		newSideOrder.tag = "sideOrder";

		// The placement index becomes the name, which SideOrderCookHandler_1 matches against a
		// hit.
		newSideOrder.name = placementIndex + "";

		// Hidden until SideOrderCookHandler_1 finds it cooked.
		newSideOrder.GetComponent<Renderer>().enabled=false;
		
		if (LevelsController.selectedLevel == GameData.unlockSideOrderAtLevel && tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive) {
			tutorialManager.GetComponent<TutorialControllerBake> ().StopSideOrderTutorial ();
		}

	}

	/// <summary>
	/// Empties the timer image and hides the outline. It is called from Start.
	/// </summary>
	public void ResetTimerValues()
	{
		isOrderReady = false;
		canStartTimer = false;
		TimerImage.fillAmount = 0;
		TimerImage.gameObject.SetActive(true);
		Outline.SetActive(false);
	}

	

	/// <summary>
	/// The fill advances 1/cookingTime per second. For example, at 2.1 seconds it grows by about
	/// 0.476 per second, so it is full after 2.1 seconds.
	/// </summary>
	public void RunSideOrderTimer()
	{
		if (!tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
		{
			if (canStartTimer)
			{
				
				if (TimerImage.fillAmount < 1)
				{
					isOrderReady = false;
					Outline.SetActive(true);
					TimerImage.fillAmount += 1.0f / cookingTime * Time.deltaTime;
				}

			}

			// Image clamps fillAmount to the range 0 to 1, so the final step lands exactly on 1.
			// The fill then resets and the timer stops until the next tap.
			if (TimerImage.fillAmount == 1 & !isOrderReady)
			{

				isOrderReady = true;
				canStartTimer = false;             
				Outline.SetActive(false);
				TimerImage.fillAmount = 0;
			}
		}
	}
}
