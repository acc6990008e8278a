/*
 * Runs one drink station: a cup fills through sprite frames while a timer counts toward prepTime,
 * and once the drink is ready the player can drag it onto a nearby customer. Update drives each
 * frame. It advances the fill animation from a flag that the FillGlass coroutine raises again
 * every fillGlassRate seconds, handles input through checkPlayerTouch, polls the served customer's
 * result flags, and advances the radial timer image. Movmentchecking flags are shared with the
 * other draggable objects so that only one of them moves at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class DrinksPrepHandler_1 : MonoBehaviour
{
	public float prepTime = 7f;
	public Sprite[] animationSprites;
	public float framesPerSecond;
	/// <summary>
	/// Next index into animationSprites; frames 0 to 7 make up the fill loop and frame 8 is the
	/// full cup.
	/// </summary>
	private int animationIndex;
	/// <summary>
	/// Seconds since the current fill began; emptyCup sets it back to zero.
	/// </summary>
	private float currentTimer;
	private float fillGlassRate;
	/// <summary>
	/// Set on delivery and kept until the served customer reports a correct or incorrect order.
	/// </summary>
	private bool checkServeStatus;
	private bool fillGlass;
	private bool repeatAnimationIndex;
	private bool isDrinkReady;
	private bool isDrinkDragged;
	private Vector3 initialPosition;
	private string initialTag;
	private GameObject servedCustomer;
	private SpriteRenderer spriteRenderer;
	/// <summary>
	/// The sprite the cup has at Start, which emptyCup restores.
	/// </summary>
	private Sprite emptyCupSprite;
	private GameObject tutorialManager;
	private Ray emptyRay = new Ray();

	public Movmentchecking[] Movmentchecking;

	public int DrinkID;
	public Image drinkTimer;
	public GameObject outline;


	//AudioSources
	public AudioSource drinkFillSfx;

	/// <summary>
	/// Makes RunDrinkTimer hide the timer and outline only once per fill; ResetTimerValues clears
	/// it.
	/// </summary>
	private bool isDrinkCompleted;

	/// <summary>
	/// OnEnable runs on every enable, including before Start, so the timer UI is reset each time
	/// the component is switched back on.
	/// </summary>
	void OnEnable()
	{
		ResetTimerValues();
	}

	void Start()
	{
		animationIndex = 0;
		currentTimer = 0f;
		fillGlassRate = 0.25f;

		// With special upgrade 3 stored as 1, prep time drops by 30%, so the default 7 s becomes
		// 4.9 s; the radial timer divides by prepTime and speeds up to match.
		if(PlayerPrefs.GetInt(SharedPreferences.specialUpgrades[MapController.selectedRestaurant,3],0) == 1)
		{
			prepTime = prepTime * 0.7f;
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
		StartCoroutine(FillGlass());
	}

	/// <summary>
	/// Each pass waits fillGlassRate seconds, raises fillGlass and starts itself again, so Update
	/// shows one new frame every 0.25 s; only StopAllCoroutines ends the chain.
	/// </summary>
	IEnumerator FillGlass()
	{
		yield return new WaitForSeconds(fillGlassRate);
		fillGlass = true;
		StartCoroutine(FillGlass());
	}

	void Update()
	{
		// Refreshed every frame so the list includes draggables created since the last frame.
		Movmentchecking = FindObjectsOfType<Movmentchecking>();

		currentTimer += Time.deltaTime;
		// In tutorial mode the tutorial steps are finished and the script is disabled before the
		// drink is marked ready.
		if(!isDrinkReady && currentTimer >= prepTime)
		{
			if(tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
			{
				tutorialManager.GetComponent<TutorialControllerBake>().FinishTutorialSteps();
				DisableThisScript();
			}

			isDrinkReady = true;
			Debug.Log("isDrinkReady: " + isDrinkReady);

			// Stopping the coroutines ends the FillGlass chain, so no further fill frames are
			// scheduled after the full-cup sprite is set.
			StopAllCoroutines();
			spriteRenderer.sprite = animationSprites[8];

			AudioController.Instance.StopEffect(drinkFillSfx);
		}

		// Trace: frames 0 to 6 play once; once the index reaches 7 repeatAnimationIndex is set,
		// the next tick shows frame 7 and, because the flag is set, sends the index back to 6, so
		// frames 6 and 7 alternate until the drink is ready.
		if(!isDrinkReady && fillGlass)
		{
			fillGlass = false;
			spriteRenderer.sprite = animationSprites[animationIndex];

			animationIndex += 1;

			if(animationIndex == 7 && !repeatAnimationIndex)
			{
				repeatAnimationIndex = true;
			}
			else if(repeatAnimationIndex)
			{
				repeatAnimationIndex = false;
				animationIndex = 6;
			}
		}

		if(isDrinkReady && !tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
		{
			checkPlayerTouch();
		}

		// A correct order sends the cup back to its start and begins a new fill through emptyCup;
		// an incorrect order only moves it back, so it stays full and can be dragged again. Each
		// flag is cleared here so it is acted on once.
		if(checkServeStatus)
		{
			if(servedCustomer != null)
			{
				if(servedCustomer.GetComponent<CustomerController>().wasDrinkOrderCorrect)
				{
					checkServeStatus = false;
					servedCustomer.GetComponent<CustomerController>().wasDrinkOrderCorrect = false;
					servedCustomer = null;
					resetPosition();
					emptyCup();
				}

				// The null check is needed because the correct-order branch above may already have
				// cleared servedCustomer.
				if(servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasDrinkOrderInCorrect)
				{
					checkServeStatus = false;
					servedCustomer.GetComponent<CustomerController>().wasDrinkOrderInCorrect = false;
					servedCustomer = null;
					resetPosition();
				}
			}
		}

		RunDrinkTimer();
	}

	/// <summary>
	/// Resets the same fill state that Start sets, leaving prepTime and position alone, and
	/// restarts the loop sound and the FillGlass chain.
	/// </summary>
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

	/// <summary>
	/// A ray is built only from a touch that just began or a mouse press this frame; otherwise
	/// emptyRay is used. A hit counts only if it has the "drink" tag and the same name as this
	/// object, and while dragged the tag becomes "drinkOrder".
	/// </summary>
	void checkPlayerTouch()
	{
		Ray ray;
		RaycastHit hitInfo;

		if(Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began)
		{
			ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
		}
		else
		{
			if(Input.GetMouseButtonDown(0))
			{
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			}
			else
			{
				ray = emptyRay;
			}
		}

		if(Physics.Raycast(ray, out hitInfo))
		{// raycast actually touch the collider comon 
			GameObject hitObject = hitInfo.transform.gameObject;
			if(hitObject.tag == "drink")
			{
				if(hitObject.name == gameObject.name)
				{
					isDrinkDragged = true;
					gameObject.tag = "drinkOrder";
					Debug.Log("isDrinkDragged: " + isDrinkDragged);
				}
			}
		}

		// The cup moves only while its own Movmentchecking.check is true; it then clears every
		// flag and sets its own again, so other draggables testing the same flag stay put until a
		// drop sets all flags back to true.
		if(isDrinkDragged && Input.GetMouseButton(0))
		{
			if(gameObject.GetComponent<Movmentchecking>().check== true )
			{
				followInputPosition();
				foreach(Movmentchecking move in Movmentchecking)
				{
					move.check = false;
				}
				gameObject.GetComponent<Movmentchecking>().check= true;
			}
		}

		// With no touches, as on desktop, this is true once the mouse is not held, so a mouse drag
		// drops as soon as the button is let go.
		if(Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0) && Input.touches.Length<1)
		{
			if(isDrinkDragged)
			{
				checkCorrectDrinkPlacement();
			}
		}
	}

	/// <summary>
	/// Of the customers with isCloseEnoughToDrinkDelivery set, the last one in the array is chosen.
	/// On delivery that customer is kept for polling in Update. In every case dragging ends, all
	/// check flags return to true and the tag goes back to its starting value.
	/// </summary>
	void checkCorrectDrinkPlacement()
	{
		GameObject[] customers = GameObject.FindGameObjectsWithTag("customer");
		if(customers.Length < 1)
		{
			Debug.Log("No customer");
			resetPosition();

			isDrinkDragged = false;
			foreach(Movmentchecking move in Movmentchecking)
			{
				move.check = true;
			}
			transform.tag = initialTag;
		}
		else
		{
			bool isFound = false;
			GameObject targetCustomer = null;

			for (int i = 0; i < customers.Length; i++)
			{
				if(customers[i].GetComponent<CustomerController>().isCloseEnoughToDrinkDelivery)
				{
					targetCustomer = customers[i];
					isFound = true;
				}
			}

			if(isFound)
			{
				Debug.Log("Drink delivered to customer");
				servedCustomer = targetCustomer;
				checkServeStatus = true;
				targetCustomer.GetComponent<CustomerController>().receiveDrinkOrder();

				DisableThisScript();
			}
			else
			{
				Debug.Log("Drink not delivered to customer");
				resetPosition();
			}

			isDrinkDragged = false;
			foreach(Movmentchecking move in Movmentchecking)
			{
				move.check = true;
			}
			transform.tag = initialTag;
		}
	}

	void resetPosition()
	{
		transform.position = initialPosition;
	}

	Vector3 _Pos;
	/// <summary>
	/// Converts the mouse position to world space and pins z at -0.5.
	/// </summary>
	void followInputPosition()
	{
		_Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		_Pos = new Vector3 (_Pos.x , _Pos.y , -0.5f);
		transform.position = _Pos;
	}

	/// <summary>
	/// Calls the button controller that matches DrinkID 0, 1 or 2; any other ID skips that call.
	/// The timer UI is reset only when the stored count at index 2 of drinksMaxCounts is above
	/// zero.
	/// </summary>
	public void DisableThisScript()
	{
		if(DrinkID == 0)
		{
			DrinkButtons_0.Instance.DisableDrinkPrepScript();
		}
		else if(DrinkID == 1)
		{
			DrinkButtons_1.Instance.DisableDrinkPrepScript();
		}
		else if(DrinkID == 2)
		{
			DrinkButtons_2.Instance.DisableDrinkPrepScript();
		}

		int iceMakerCount = PlayerPrefs.GetInt(SharedPreferences.drinksMaxCounts[MapController.selectedRestaurant,2],0);

		if(iceMakerCount > 0)
		{
			ResetTimerValues();
		}
	}

	public void ResetTimerValues()
	{
		isDrinkCompleted = false;

		drinkTimer.fillAmount = 0f;
		drinkTimer.gameObject.SetActive(true);
		outline.SetActive(false);
	}

	/// <summary>
	/// Each frame adds deltaTime divided by prepTime, so the image fills in about prepTime seconds.
	/// Image.fillAmount is clamped to 0..1, so the equality test is reached, and the timer and
	/// outline are then hidden once. The whole timer is skipped while the tutorial is active.
	/// </summary>
	public void RunDrinkTimer()
	{
		if(!tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
		{
			if(drinkTimer.fillAmount<1)
			{
				outline.SetActive(true);
				drinkTimer.fillAmount += (1f/prepTime) * Time.deltaTime;
			}

			if(drinkTimer.fillAmount==1 && !isDrinkCompleted)
			{
				isDrinkCompleted = true;
				outline.SetActive(false);
				drinkTimer.gameObject.SetActive(false);
			}
		}
	}
}
