/*
 * Turns a tap or click on a matching ingredient object into a placement. Factories 1 and 2 fill
 * the first inactive placement slot, and factories 3 and 4 fill the first active slot whose
 * cooking ware is empty. Each placement raises the shared count in MainGameController, writes
 * ActiveDishID and ActiveStoveID for the cook handler, and parents a new ingredient instance under
 * the slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainIngredientsHandler_1 : MonoBehaviour {

	/// <summary>
	/// Indexed by factoryID - 1, as is MainGameController.mainIngredientsInfo, so factoryID is
	/// expected to start at 1.
	/// </summary>
	public GameObject[] ingredientsArray;
	public GameObject[] ingredientsPlacement;
	public int factoryID;
    private GameObject tutorialManager;

    RaycastHit hitInfo;
	Ray ray;
	public AudioSource placementSfx;

	// Use this for initialization
	void Start () {
        tutorialManager = GameObject.FindGameObjectWithTag("tutorialManager");

	}
	
	// Update is called once per frame
	void Update () {
		managePlayerTouch ();
	}

	void managePlayerTouch(){
		// Touch and mouse input act only on the press frame. Every other frame returns early.
		if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began) {
			ray = Camera.main.ScreenPointToRay (Input.touches [0].position);
		} else if (Input.GetMouseButtonDown (0)) {
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		} else {
			return;
		}
		if (Physics.Raycast (ray, out hitInfo)) {
			var currIngred = hitInfo.transform.gameObject;

			if(factoryID == 1 || factoryID == 2){//base 
				// Factories 1 and 2 also need the shared CanCreate flag and a true check on
				// Movmentchecking. Factories 3 and 4 need only the tag and a name equal to this
				// object's name.
				if (currIngred.tag == "ingredient"  && currIngred.name == this.gameObject.name && MainGameController.mainIngredientsInfo[factoryID-1].CanCreate && this.gameObject.GetComponent<Movmentchecking>().check == true){
                    Debug.Log("Place Main Ingredient Part1");
                    placeIngredient();
				}
			}
			else{
				if (currIngred.tag == "ingredient"  && currIngred.name == this.gameObject.name ){
                    Debug.Log("Place Main Ingredient Part1");
                    placeIngredient();
                }
			}
		}
	}

	void placeIngredient(){
       
        PlayerPrefs.SetInt(SharedPreferences.ActiveDishID, factoryID);
		int ingredientIndex = factoryID - 1;
		// Stays -1 only on paths that return before it is used.
		var fillingsPlaceIndex = -1;

		if (factoryID == 1 || factoryID == 2) {
			var emptyFound = false;
			
			for (var i = 0; i < ingredientsPlacement.Length; i++) {
				// For factories 1 and 2, an inactive slot counts as free.
				if (!ingredientsPlacement [i].activeInHierarchy) {
					fillingsPlaceIndex = i;
					emptyFound = true;
					break;
				}
			}

			if (!emptyFound) {
				return;
			}
		} else {
			var objectToPlaceFound = false;

			for (var j = 0; j < ingredientsPlacement.Length; j++) {
				if (ingredientsPlacement [j].activeInHierarchy && ingredientsPlacement [j].GetComponent<CookingWareHandler_1>().isCookingWareEmpty) {
					objectToPlaceFound = true;
					fillingsPlaceIndex = j;
					// The slot is claimed as soon as it is found. A search that finds nothing
					// returns before any count changes.
					ingredientsPlacement [j].GetComponent<CookingWareHandler_1>().isCookingWareEmpty = false;
					break;
				}
			}

			if (!objectToPlaceFound) {
				return;
			}
		}

		MainGameController.mainIngredientsInfo [ingredientIndex].CurrentCount++;
		var ingredientInfoCurrentCount = MainGameController.mainIngredientsInfo [ingredientIndex].CurrentCount;
		var ingredientMaxCount = MainGameController.mainIngredientsInfo [ingredientIndex].MaxCount;
		// Once the count reaches MaxCount, CanCreate turns off. With MaxCount 3, the third
		// placement blocks further ones for factories 1 and 2.
		if (ingredientInfoCurrentCount >= ingredientMaxCount) {
			MainGameController.mainIngredientsInfo [ingredientIndex].CanCreate = false;
		}
        

        PlayerPrefs.SetInt(SharedPreferences.ActiveStoveID, fillingsPlaceIndex);
        ingredientsPlacement[fillingsPlaceIndex].SetActive(true);

		if(factoryID == 3 || factoryID == 4){//cook
			// For factories 3 and 4, the slot's current first child is destroyed to make room for
			// the new ingredient.
			Destroy(ingredientsPlacement[fillingsPlaceIndex].transform.GetChild(0).gameObject);
		}

		var plateIngredientGo = Instantiate (ingredientsArray [ingredientIndex], new Vector3 (0, 0, 0), Quaternion.Euler (90, 180, 0));
		plateIngredientGo.transform.parent = ingredientsPlacement[fillingsPlaceIndex].transform;

		// The clone's name becomes the slot name, a dash and the prefab's clone name; factories 3
		// and 4 overwrite it below.
		plateIngredientGo.name = plateIngredientGo.transform.parent.name + "-" + plateIngredientGo.name;

		plateIngredientGo.transform.localPosition = Vector3.zero;
		plateIngredientGo.transform.parent.GetComponent<PlateHandler_1>().deliveryItemsContent.Add(factoryID);



		if (factoryID == 1 || factoryID == 3) {
			plateIngredientGo.transform.localPosition = new Vector3(plateIngredientGo.transform.localPosition.x, plateIngredientGo.transform.localPosition.y - 0.01f, plateIngredientGo.transform.localPosition.z + 0.1f);
		} else {
			plateIngredientGo.transform.localPosition = new Vector3(plateIngredientGo.transform.localPosition.x, plateIngredientGo.transform.localPosition.y + 0.3f, plateIngredientGo.transform.localPosition.z + 0.1f);
		}

		if (factoryID == 3) {

			// IngredientsCookHandler_1 looks for "M" or "A" in its first child's name to choose
			// the cooked prefab and the speed upgrade.
			plateIngredientGo.name = "M";
			plateIngredientGo.GetComponentInParent<PlateHandler_1>().enabled = true;
		} else if (factoryID == 4) {
			plateIngredientGo.name = "A";
			plateIngredientGo.GetComponentInParent<PlateHandler_1>().enabled = true;
        }

		if (factoryID == 1 || factoryID == 2) {
			AudioController.Instance.PlayEffect (placementSfx);
		}

        if (LevelsController.selectedLevel == 0 || LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel)
        {
            if (tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
            {
                tutorialManager.GetComponent<TutorialControllerBake>().PropogateToNextStep();
                var stepIDInfo = tutorialManager.GetComponent<TutorialControllerBake>().stepID;


                // && binds tighter than ||, so the step runs when it is below 4 or from 11 to 13;
                // step 12 runs, step 7 does not.
                if (stepIDInfo < 4 || stepIDInfo > 10 && stepIDInfo < 14)
                {

                    tutorialManager.GetComponent<TutorialControllerBake>().RunBasicTutorialWithStepID(stepIDInfo);
                }
            }
        }

    }

}
