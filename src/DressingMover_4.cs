/*
 * Moves a newly spawned dressing with the pointer and, on release, applies it to the nearest
 * matching serving plate. Init reads the dressing number from the object's name, picks main plates
 * for dressings 1 and 2 and entree plates otherwise, and starts in the dragged state. Update moves
 * it while the button is held and its Movmentchecking check is set. On release,
 * checkCorrectDressingPlacement swaps the plate's dish for a dressed prefab, records the item, may
 * advance the tutorial and destroys the dressing.
 */
using UnityEngine;

public class DressingMover_4 : MonoBehaviour {
	bool dressingDragged;
	int dressingID;
	int factoryID;
	GameObject []serving;
	GameObject tutorialManager;
	/// <summary>
	/// Refilled every frame with every Movmentchecking in the scene; a drag clears all their check
	/// flags except this object's, and release sets them all back, so only one object moves at a
	/// time.
	/// </summary>
	public Movmentchecking[] Movmentchecking;
    private Vector3 _Pos;


	// Use this for initialization
	void Start () {
		Init ();
	}

	void Init(){
		dressingDragged = true;
		// Reads the name from its first digit to the end: name "3" gives dressingID 3 and
		// factoryID 7, while a name with no digit, or with text after the digits, throws here.
		char[] charArr = "0123456789".ToCharArray();
		int index = transform.name.IndexOfAny(charArr);
		string indexStr = transform.name.Substring(index);
		dressingID = int.Parse(indexStr);
		factoryID = dressingID + 4;
		if (dressingID == 1 || dressingID == 2) {
			serving = GameObject.FindGameObjectsWithTag ("servingPlate-main");
		} else {
			serving = GameObject.FindGameObjectsWithTag ("servingPlate-antree");
		}
		tutorialManager = GameObject.FindGameObjectWithTag("tutorialManager");

	}
	
	// Update is called once per frame
	void Update () {
		Movmentchecking = FindObjectsOfType<Movmentchecking>();
		if (Input.GetMouseButton (0) && dressingDragged && this.gameObject.GetComponent<Movmentchecking>().check) {
			followInputPosition ();
			foreach (Movmentchecking mov in Movmentchecking) {
				mov.check = false;
			}
			this.gameObject.GetComponent<Movmentchecking> ().check = true;
		}

		// Release is a mouse-up, or no touches while the mouse is not held, so on desktop the
		// dressing follows the mouse until the button is let go.
		if (Input.GetMouseButtonUp (0) || !Input.GetMouseButton (0) && Input.touches.Length < 1) {
			if (dressingDragged) {
				checkCorrectDressingPlacement ();
			}
		}
	}

	void checkCorrectDressingPlacement(){
		// Keeps the closest plate within 1 unit; if none is that close, minDistance stays at 100
		// and the range check below fails.
		float minDistance = 100;
		int indexOfObjectClose = -1;

		for (int i = 0; i < serving.Length; i++) {
			float distanceToTarget = Vector3.Distance (serving [i].transform.position, transform.position);
			if (minDistance >= distanceToTarget && distanceToTarget <= 1) {
				indexOfObjectClose = i;
				minDistance = distanceToTarget;
			}
		}

		// A distance of exactly 0 also counts as a miss. The tutorial block further down runs
		// after any drop in range, whether or not the dish changed.
		if (minDistance > 0 && minDistance <= 1) {
			if (dressingID == 1) {
				GameObject dish = serving [indexOfObjectClose].transform.GetChild (0).gameObject;
				string path = string.Empty;
				// Dressing 1 needs a main dish without D1: a dish already carrying D2 becomes the
				// combined MD1D2, otherwise MD1. The new prefab takes the old dish's parent, and
				// the plate records factoryID.
				if (dish.name.Contains("M") && !dish.name.Contains("D1")) {
					if (dish.name.Contains ("D2")) {
						print ("Adding Main Dressing D1 and D2");
						path = "Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/MD1D2";
					} else {
						print ("Adding Main Dressing D1");
						path = "Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/MD1";

					}
					serving [indexOfObjectClose].transform.GetComponent<PlateHandler_4> ().deliveryItemsContent.Add (factoryID);
					GameObject clone = Instantiate(Resources.Load(path), dish.transform.position, Quaternion.Euler (90, 180, 0)) as GameObject;
					clone.transform.parent = dish.transform.parent;
					Destroy (dish);

				}
			} else if (dressingID == 2) {
				GameObject dish = serving [indexOfObjectClose].transform.GetChild (0).gameObject;

				string path = string.Empty;
				// Mirror of dressing 1: a main dish without D2 becomes MD1D2 if it already has D1,
				// otherwise MD2.
				if (dish.name.Contains("M") && !dish.name.Contains("D2")) {
					if (dish.name.Contains ("D1")) {
						print ("Adding Main Dressing D1 and D2");
						path = "Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/MD1D2";
					} else {
						print ("Adding Main Dressing D2");
						path = "Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/MD2";

					}
					serving [indexOfObjectClose].transform.GetComponent<PlateHandler_4> ().deliveryItemsContent.Add (factoryID);
					GameObject clone = Instantiate(Resources.Load(path), dish.transform.position, Quaternion.Euler (90, 180, 0)) as GameObject;
					clone.transform.parent = dish.transform.parent;
					Destroy (dish);
				}

			} else {
				GameObject dish = serving [indexOfObjectClose].transform.GetChild (0).gameObject;
				// Any other dressing number only dresses an entree dish without D1, turning it
				// into AD1.
				if (dish.name.Contains("A")&& !dish.name.Contains("D1")) {
					print ("Adding Entree Dressing D1");
					serving [indexOfObjectClose].transform.GetComponent<PlateHandler_4> ().deliveryItemsContent.Add (factoryID);
					GameObject clone = Instantiate(Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/AD1"), dish.transform.position, Quaternion.Euler (90, 180, 0)) as GameObject;
					clone.transform.parent = dish.transform.parent;
					Destroy (dish);
				}
			}

			// On the dressing-unlock level with the tutorial running, steps up to 6 jump to step
			// 7, and steps 9 and above are set to 3, advanced and finished. Steps 7 and 8 are left
			// alone.
			if (LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel
			    && tutorialManager.GetComponent<TutorialControllerCook> ().isTutorialActive) {
				int currentStep = tutorialManager.GetComponent<TutorialControllerCook> ().stepID;
				Debug.LogError ("dressing moved:\t" + currentStep);
				if (currentStep <= 6) {
					currentStep = 7;
					tutorialManager.GetComponent<TutorialControllerCook> ().stepID = currentStep;
					tutorialManager.GetComponent<TutorialControllerCook> ().RunBasicTutorialWithStepID (currentStep);
				} else if (currentStep >= 9) {
					currentStep = 3;
					tutorialManager.GetComponent<TutorialControllerCook> ().stepID = currentStep;
					tutorialManager.GetComponent<TutorialControllerCook> ().PropogateToNextStep ();
					tutorialManager.GetComponent<TutorialControllerCook> ().FinishTutorialSteps ();
				}
			}
		}
		// Runs on every release, hit or miss: it shows the holder again, unlocks all dragging and
		// destroys this dressing, so a missed drop needs a new press on the holder.
		transform.parent.GetComponent<Renderer> ().enabled = true;
		foreach (Movmentchecking mov in Movmentchecking) {
			mov.check = true;
		}
		dressingDragged = false;
		Destroy (this.transform.gameObject);
	}

	void followInputPosition(){
		_Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// z is pinned at -0.5, and the dressing sits 0.5 units above the pointer.
		_Pos = new Vector3 (_Pos.x, _Pos.y, -0.5f);
		transform.position = (_Pos + new Vector3(0f,0.5f,0f));
	}
}
