/*
 * Lets the player drag a cooked ingredient into the trash bin or onto a serving plate of the
 * matching kind. Init derives factoryID from the object's name and collects the plates for its
 * tag. Update picks the object on a fresh press, moves it with the pointer while it holds the
 * shared Movmentchecking flag, and calls checkCorrectIngredientPlacement on release. That method
 * updates MainGameController's ingredient counts and the parent CookingWareHandler_1, swaps the
 * plate's item for a product prefab, or sends the ingredient back to where it started.
 */
using UnityEngine;

public class IngredientMover_1 : MonoBehaviour
{
	public bool ingredientDragged;
	public bool mealReady;
	/// <summary>
	/// One-based; factoryID - 1 is the index into MainGameController.mainIngredientsInfo.
	/// </summary>
	private int factoryID;
	private string dishTag;
	private string initialTag;
	private GameObject[] plates;
	private Vector3 initialPosition;
	private GameObject trashBin;
	private Ray emptyRay = new Ray();

	public Movmentchecking[] Movmentchecking;

	void Start()
	{
		Init();
	}

	/// <summary>
	/// The first four characters of the name are dropped and the rest is cut at the first '(', so
	/// "Item3(Clone)" gives factoryID 3; int.Parse throws if what remains is not a whole number.
	/// </summary>
	void Init()
	{
		//Run on start
		string _nameWithoutPrefix = transform.name.Substring(4);
		string[] _nameParts = _nameWithoutPrefix.Split('(');
		factoryID = int.Parse(_nameParts[0]);
		ingredientDragged = false;
		mealReady = false;
		dishTag = transform.tag;
		initialTag = dishTag;
		initialPosition = transform.position;

		// Plates are gathered once here, and only the two ingredient tags assign them.
		if(dishTag == "ingredient-main")
		{
			plates = GameObject.FindGameObjectsWithTag("servingPlate-main");
		}
		else if(dishTag == "ingredient-antree")
		{
			plates = GameObject.FindGameObjectsWithTag("servingPlate-antree");
		}

		trashBin = GameObject.FindGameObjectWithTag("trashbin");
	}

	void Update()
	{
		Movmentchecking = FindObjectsOfType<Movmentchecking>();

		Ray ray;
		RaycastHit hitInfo;

		if(Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began)
		{
			ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
		}
		else
		{
			if (Input.GetMouseButtonDown (0)) 
			{
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			}
			else
			{
				ray = emptyRay;
			}
		}
			
		if (Physics.Raycast(ray, out hitInfo))
		{
			GameObject tempGameObject = hitInfo.transform.gameObject;
			// Unlike the drink station, picking matches on name alone, with no tag test.
			if(tempGameObject.name == gameObject.name)
			{
				ingredientDragged = true;
				// The tag stays "ingredient" while dragged; initialTag restores it when the drop
				// sends the ingredient back.
				transform.tag = "ingredient";
				Debug.Log("ingredientDragged: " + ingredientDragged);
			}
		}

		// Only the holder of a true check flag moves; it clears every other flag and keeps its own
		// until the drop sets them all back to true.
		if(ingredientDragged && Input.GetMouseButton(0))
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

		// With no touches, release is detected as soon as the mouse button is not held.
		if(Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0) && Input.touches.Length<1)
		{
			if(ingredientDragged)
			{
				checkCorrectIngredientPlacement();
			}
		}
	}

	void checkCorrectIngredientPlacement()
	{
		float _Distance = Vector3.Distance(trashBin.transform.position, transform.position);
		// A zero distance is excluded.
		if(_Distance > 0 && _Distance <= 1)
		{
			MainGameController.mainIngredientsInfo[factoryID - 1].CurrentCount -= 1;
			MainGameController.mainIngredientsInfo[factoryID - 1].CanCreate = true;
			transform.GetComponentInParent<CookingWareHandler_1>().isCookingWareEmpty = true;
			Destroy(gameObject);
			foreach(Movmentchecking move in Movmentchecking)
			{
				move.check = true;
			}
			return;
		}

		// _closestDistance starts at 100 as a sentinel. It keeps the nearest plate within 1 unit, and
		// _closestPlateIndex stays -1 when none is close enough.
		float _closestDistance = 100f;
		int _closestPlateIndex = -1;
		for (int i = 0; i < plates.Length; i++)
		{
			float _plateDistance = Vector3.Distance(plates[i].transform.position, transform.position);
			// The >= test means that on equal distances the later plate in the array wins.
			if(_closestDistance >= _plateDistance && _plateDistance <= 1f)
			{
				_closestPlateIndex = i;
				_closestDistance = _plateDistance;
			}
		}

		// This fails when no plate came within 1 unit, since the 100 sentinel stays, or when the
		// dish is burned; the else branch then sends the ingredient back.
		if(_closestDistance > 0 && _closestDistance <= 1 && !transform.GetComponent<IngredientsCookHandler_1>().isDishBurned)
		{
			mealReady = true;
			Debug.Log("mealReady: " + mealReady);

			// ID 3 replaces the plate's first child with the "M" product prefab unless that
			// child's name already contains "M". The ID is added to the plate's
			// deliveryItemsContent and the count at index 2, which is factoryID - 1, is
			// decremented.
			if(factoryID == 3)
			{
				GameObject existingItem = plates[_closestPlateIndex].transform.GetChild(0).gameObject;
				if(!existingItem.name.Contains("M"))
				{
					Debug.Log("Adding Main Ingredient");
					gameObject.GetComponentInParent<CookingWareHandler_1>().isCookingWareEmpty = true;
					GameObject _newDish = Instantiate(Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/M"), existingItem.transform.position, Quaternion.Euler(new Vector3(90,180,0))) as GameObject;
					_newDish.transform.parent = existingItem.transform.parent;
					_newDish.transform.localScale = new Vector3(0.13f, 0.004124201f, 0.13f);

					plates[_closestPlateIndex].transform.GetComponent<PlateHandler_1>().deliveryItemsContent.Add(factoryID);
					MainGameController.mainIngredientsInfo[2].CurrentCount -= 1;
					MainGameController.mainIngredientsInfo[2].CanCreate = true;

					Destroy(existingItem);
					Destroy(gameObject);
				}
				else
				{
					transform.tag = initialTag;
					transform.position = initialPosition;
				}
			}
			else if(factoryID == 4)
			{
				GameObject existingItem = plates[_closestPlateIndex].transform.GetChild(0).gameObject;
				if(!existingItem.name.Contains("A"))
				{
					Debug.Log("Adding Entree Ingredient");
					gameObject.GetComponentInParent<CookingWareHandler_1>().isCookingWareEmpty = true;
					GameObject _newDish = Instantiate(Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/A"), existingItem.transform.position, Quaternion.Euler(new Vector3(90,180,0))) as GameObject;
					_newDish.transform.parent = existingItem.transform.parent;
					_newDish.transform.localScale = new Vector3(0.13f, 0.004124201f, 0.13f);

					plates[_closestPlateIndex].transform.GetComponent<PlateHandler_1>().deliveryItemsContent.Add(factoryID);
					MainGameController.mainIngredientsInfo[3].CurrentCount -= 1;
					MainGameController.mainIngredientsInfo[3].CanCreate = true;

					Destroy(existingItem);
					Destroy(gameObject);
				}
				else
				{
					transform.tag = initialTag;
					transform.position = initialPosition;
				}
			}
		}
		else
		{
			transform.tag = initialTag;
			transform.position = initialPosition;
		}

		// Ends the drag and gives every draggable its movement flag back.
		ingredientDragged = false;
		foreach(Movmentchecking move in Movmentchecking)
		{
			move.check = true;
		}
		Debug.Log("ingredientDragged: " + ingredientDragged);
	}

	Vector3 _Pos;
	void followInputPosition()
	{
		_Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		_Pos = new Vector3 (_Pos.x , _Pos.y , -0.5f);
		transform.position = _Pos;
	}
}
