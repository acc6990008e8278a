using UnityEngine;

public class IngredientMover : MonoBehaviour
{

    public bool ingredientDragged;
    public bool mealReady;
    int factoryID;
    string dishTag;

    string initialTag;
    GameObject[] plates;
    Vector3 currentPosition;
    GameObject trashBin;

    RaycastHit hitInfo;
    Ray ray;

    Vector3 _Pos;

    Ray emptyRay;

    void Start()
    {
        Init();
    }

    void Init()
    {
        // Names must have a 4-character prefix followed by the ID, e.g. "pan1-3(Clone)" gives ID
        // 3; a "(Clone)" suffix is cut off by splitting on '('.
        string myTempStr = transform.name.Substring(4);
        string[] myTempArray = myTempStr.Split('(');

        factoryID = int.Parse(myTempArray[0]);
        ingredientDragged = false;
        mealReady = false;

        dishTag = transform.tag;
        initialTag = dishTag;

        currentPosition = transform.position;
        // Tags other than these two leave plates null, and the plate loop below would throw.
        if (dishTag == "ingredient-main")
        {
            plates = GameObject.FindGameObjectsWithTag("servingPlate-main");
        }
        else if (dishTag == "ingredient-antree")
        {
            plates = GameObject.FindGameObjectsWithTag("servingPlate-antree");
        }

        // The bin is found once at start; if it is missing, dropping the item throws.
        trashBin = GameObject.FindGameObjectWithTag("trashbin");
    }

    private void Update()
    {

        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began)
        {
            Vector3 wp = Input.touches[0].position;
            ray = Camera.main.ScreenPointToRay(wp);
        }
        else if (Input.GetMouseButtonDown(0))
        {
            Vector3 mp = Input.mousePosition;
            ray = Camera.main.ScreenPointToRay(mp);
        }
        else
        {
            ray = emptyRay;
        }

        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject OBJ = hitInfo.transform.gameObject;

            // Matches by name only, with no tag check, so clone names must be unique to avoid
            // dragging several items at once.
            if (OBJ.name == gameObject.name)
            {
                ingredientDragged = true;
                // The tag is changed to "ingredient" during the drag and set back to initialTag
                // when the item returns.
                transform.tag = "ingredient";
                Debug.Log("ingredientDragged: " + ingredientDragged);
            }
        }

        if (Input.GetMouseButton(0) && ingredientDragged == true)
        {
            followInputPosition();
        }

        if (Input.GetMouseButtonUp(0) || Input.touches.Length < 1)
        {
            if (ingredientDragged == true)
            {
                checkCorrectIngredientPlacement();
            }
        }
    }

    void checkCorrectIngredientPlacement()
    {
        //Throw Ingredient
        float throwDistance = Vector3.Distance(trashBin.transform.position, transform.position);

        // Binning releases the ingredient slot and cooking ware. Destroy is deferred, so the plate
        // check below still runs this frame.
        if (throwDistance > 0 && throwDistance <= 1)
        {
            MainGameController.mainIngredientsInfo[factoryID - 1].CurrentCount--;
            MainGameController.mainIngredientsInfo[factoryID - 1].CanCreate = true;
            GetComponentInParent<CookingWareHandler>().isCookingWareEmpty = true;
            Destroy(gameObject);
        }

        //Cook Ingredient
        float minDistance = 100;
        int minIndex = -1;

        for (int i = 0; i < plates.Length; i++)
        {
            float tempDistance = Vector3.Distance(plates[i].transform.position, transform.position);

            if (minDistance >= tempDistance && tempDistance <= 1f)
            {
                minIndex = i;
                minDistance = tempDistance;
            }
        }


        // Burned dishes cannot be plated; they return to the pan.
        if (minDistance > 0 && minDistance <= 1 && GetComponent<IngredientsCookHandler>().isDishBurned == false)
        {
            mealReady = true;
            Debug.Log("mealReady: " + mealReady);

            //factory id = 3 ingredients
            if (factoryID == 3)
            {
                GameObject placement;
                placement = plates[minIndex].transform.GetChild(0).gameObject;

                // A plate accepts only one main item; a plate already showing "M" sends the dish
                // back.
                if (!placement.name.Contains("M"))
                {
                    Debug.Log("Adding Main Ingredient");
                    this.gameObject.GetComponentInParent<CookingWareHandler>().isCookingWareEmpty = true;
                    GameObject myIngredient = (GameObject)Instantiate(Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/M"), placement.transform.position, Quaternion.Euler(90f, 180f, 0f));
                    myIngredient.transform.parent = placement.transform.parent;
                    // The new product is parented to the plate, so its parent's PlateHandler
                    // receives the content ID.
                    myIngredient.transform.parent.GetComponent<PlateHandler>().deliveryItemsContent.Add(factoryID);
                    MainGameController.mainIngredientsInfo[2].CurrentCount--;
                    MainGameController.mainIngredientsInfo[2].CanCreate = true;
                    Destroy(placement);
                    Destroy(gameObject);
                }
                else
                {
                    transform.tag = initialTag;
                    transform.position = currentPosition;
                }
            }
            else if (factoryID == 4)
            {
                GameObject placement;
                placement = plates[minIndex].transform.GetChild(0).gameObject;

                if (!placement.name.Contains("A"))
                {
                    Debug.Log("Adding Entree Ingredient");
                    this.gameObject.GetComponentInParent<CookingWareHandler>().isCookingWareEmpty = true;
                    GameObject myIngredient = (GameObject)Instantiate(Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/A"), placement.transform.position, Quaternion.Euler(90f, 180f, 0f));
                    myIngredient.transform.parent = placement.transform.parent;
                    myIngredient.transform.parent.GetComponent<PlateHandler>().deliveryItemsContent.Add(factoryID);
                    MainGameController.mainIngredientsInfo[3].CurrentCount--;
                    MainGameController.mainIngredientsInfo[3].CanCreate = true;
                    Destroy(placement);
                    Destroy(gameObject);
                }
                else
                {
                    transform.tag = initialTag;
                    transform.position = currentPosition;
                }
            }


        }
        else
        {
            transform.tag = initialTag;
            transform.position = currentPosition;
        }


        ingredientDragged = false;
        Debug.Log("ingredientDragged: " + ingredientDragged);

    }

    void followInputPosition()
    {
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f);
        transform.position = _Pos + new Vector3(0, 0, 0);
    }

}
