/*
 * Lets the player drag one cooked ingredient from its cooking ware onto a serving plate or into
 * the trash bin. Init reads a factory number from the object's name and uses the object's tag to
 * pick the matching set of plates. Update picks the ingredient up when a press hits it and moves
 * it with the pointer while the button is held; on release, checkCorrectIngredientPlacement
 * decides what happens to it. Dropping it on the trash or on a free plate frees the cooking ware,
 * updates the shared counts in MainGameController and destroys this object. A drop in neither
 * place, on a full plate, or of a burned dish sends it back to where it started.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngredientMover_3 : MonoBehaviour
{
    public bool ingredientDragged = false;
    public bool mealReady = false;
    /// <summary>
    /// Parsed from the object's name; factoryID - 1 indexes MainGameController.mainIngredientsInfo.
    /// </summary>
    private int factoryID;

    private string dishTag;
    private string initialTag;
    /// <summary>
    /// Stays null for tags other than the two ingredient tags handled in Init.
    /// </summary>
    private GameObject[] plates;
    private Vector3 initialPosition;
    private GameObject trashBin;
    public Movmentchecking[] Movmentchecking;

    private Ray emptyRay = new Ray();
    private RaycastHit hitInfo;
    private Ray ray;
    private Vector3 _Pos;

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    private void Init()
    {
        string nameWithoutPrefix = transform.name.Substring(4); //nameWithoutPrefix = ***_[FACTORY_ID]
        // Everything before '(' must be a whole number, e.g. a remainder of "3(Clone)" gives
        // factoryID 3; any other text makes int.Parse throw.
        string[] nameParts = nameWithoutPrefix.Split('(');
        factoryID = int.Parse(nameParts[0]);
        ingredientDragged = false;
        mealReady = false;
        dishTag = transform.tag;
        // Saved because pick-up retags the object as ingredient; drops that send it back restore
        // this tag.
        initialTag = dishTag;
        initialPosition = transform.position;

        // get all plates on restaurant map screen
        if (dishTag == "ingredient-main")
        {
            plates = GameObject.FindGameObjectsWithTag("servingPlate-main");
        }
        else if (dishTag == "ingredient-antree")
        {
            plates = GameObject.FindGameObjectsWithTag("servingPlate-antree");
        }
        trashBin = GameObject.FindGameObjectWithTag("trashbin");
    }

    // Update is called once per frame
    void Update()
    {
        Movmentchecking = FindObjectsOfType<Movmentchecking>();
        // Only the frame of a new touch or mouse press casts at the pointer, so pick-up needs a
        // fresh press on an object with this object's exact name.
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
            ray = emptyRay;
        }
        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject selectedObject = hitInfo.transform.gameObject;
            if (selectedObject.name == gameObject.name)
            {
                // drag up ingredient sprite
                ingredientDragged = true;
                transform.tag = "ingredient";
                Debug.Log("ingredientDragged: " + ingredientDragged);
            }
        }
        if (Input.GetMouseButton(0))
        {
            // The same one-item drag lock as the drinks: this object's flag must be set, and every
            // other flag is cleared while it moves.
            if (ingredientDragged && gameObject.GetComponent<Movmentchecking>().check)
            {
                followInputPosition();
                foreach (Movmentchecking script in Movmentchecking)
                {
                    script.check = false;
                }
                gameObject.GetComponent<Movmentchecking>().check = true;
            }
        }
        // With no touches, this is true whenever the mouse is not held, so the drop is checked on
        // the frame the button is released.
        if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0) && Input.touches.Length < 1)
        {
            if (ingredientDragged)
            {
                checkCorrectIngredientPlacement();
            }
        }
    }


    private void checkCorrectIngredientPlacement()
    {
        // drag down ingredient sprite
        // if placed on plates, destroy main ingredient sprite and create one on plate
        float distForTrashBin = Vector3.Distance(trashBin.transform.position, transform.position);
        // A distance of exactly zero does not count, so only drops within one unit of the bin, but
        // not at its exact position, are trashed.
        if (distForTrashBin > 0.0f && distForTrashBin <= 1)
        {
            // Thrown in trash bin set it in factory to create new ingredient
            MainGameController.mainIngredientsInfo[factoryID - 1].CurrentCount--;
            MainGameController.mainIngredientsInfo[factoryID - 1].CanCreate = true;
            transform.GetComponentInParent<CookingWareHandler_3>().isCookingWareEmpty = true;
            Destroy(gameObject);
            // Drag locks are released here because the early return skips the shared release at
            // the end.
            foreach (Movmentchecking script in Movmentchecking)
            {
                script.check = true;
            }
            return;
        }

        //check distance from plates: find closest plate with minimum distance

        float distForPlate = 100;
        int closestPlateIndex = -1;
        for (int i = 0; i < plates.Length; i++)
        {
            float currentDistance = Vector3.Distance(plates[i].transform.position, transform.position);
            // Uses >=, so among equally distant plates the later one wins; e.g. plates at 0.8 and
            // 0.4 give 0.4.
            if (distForPlate >= currentDistance && currentDistance <= 1)
            {
                closestPlateIndex = i;
                distForPlate = currentDistance;
            }
        }
        // A burned dish is never plated and goes back to its start.
        if (distForPlate > 0.0f && distForPlate <= 1 && !transform.GetComponent<IngredientsCookHandler_3>().isDishBurned)
        {
            // if placed on preexisting plates (ie not new order),
            // destroy main ingredient sprite and create one on plate
            mealReady = true;
            Debug.Log("mealReady: " + mealReady);
            if (factoryID == 3)
            {
                // The plate's first child stands for its main slot; a name containing M means the
                // slot is already filled.
                GameObject platesMain = plates[closestPlateIndex].transform.GetChild(0).gameObject;
                if (!platesMain.name.Contains("M"))
                {
                    Debug.Log("Adding Main Ingredient");

                    gameObject.GetComponentInParent<CookingWareHandler_3>().isCookingWareEmpty = true;
                    // Loads the M prefab for the selected restaurant at the slot, parents it to
                    // the plate and records factoryID in the plate's delivery contents.
                    GameObject mainMeal = Instantiate(Resources.Load("Prefabs/Restaurant" + "-" + MapController.selectedRestaurant + "/Products/M"), platesMain.transform.position, Quaternion.Euler(90, 180, 0)) as GameObject;
                    mainMeal.transform.parent = platesMain.transform.parent;
                    mainMeal.transform.parent.GetComponent<PlateHandler_3>().deliveryItemsContent.Add(factoryID);
                    // Index 2 is factoryID - 1 for factory 3.
                    MainGameController.mainIngredientsInfo[2].CurrentCount--;
                    MainGameController.mainIngredientsInfo[2].CanCreate = true;
                    Destroy(platesMain);
                    Destroy(gameObject);
                }
                else
                {
                    //Send the ingredient back from a full plate
                    transform.tag = initialTag;
                    transform.position = initialPosition;
                }
            }
            else if (factoryID == 4)
            {
                // Works like the main branch, with the A slot, the A prefab and index 3 for
                // factory 4.
                GameObject platesEntree = plates[closestPlateIndex].transform.GetChild(0).gameObject;
                if (!platesEntree.name.Contains("A"))
                {
                    Debug.Log("Adding Entree Ingredient");

                    gameObject.GetComponentInParent<CookingWareHandler_3>().isCookingWareEmpty = true;
                    GameObject entree = Instantiate(Resources.Load("Prefabs/Restaurant" + "-" + MapController.selectedRestaurant + "/Products/A"), platesEntree.transform.position, Quaternion.Euler(90, 180, 0)) as GameObject;
                    entree.transform.parent = platesEntree.transform.parent;
                    entree.transform.parent.GetComponent<PlateHandler_3>().deliveryItemsContent.Add(factoryID);
                    MainGameController.mainIngredientsInfo[3].CurrentCount--;
                    MainGameController.mainIngredientsInfo[3].CanCreate = true;
                    Destroy(platesEntree);
                    Destroy(gameObject);
                }
                else
                {
                    //Send the ingredient back from a full plate
                    transform.tag = initialTag;
                    transform.position = initialPosition;
                }
            }
        }
        else
        {
            // go back to current position
            transform.tag = initialTag;
            transform.position = initialPosition;
        }
        // Shared exit for every drop that misses the trash bin: clears the drag and releases the
        // check flag of each item.
        ingredientDragged = false;
        foreach (Movmentchecking script in Movmentchecking)
        {
            script.check = true;
        }
        Debug.Log("ingredientDragged: " + ingredientDragged);
    }

    private void followInputPosition()
    {
        // Follows the mouse position, keeping x and y and pinning z at -0.5.
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _Pos = new Vector3(_Pos.x, _Pos.y, -.5f);
        transform.position = _Pos;
    }

}
