using UnityEngine;

/// <summary>
/// Tap station that adds a raw ingredient: IDs 1 and 2 go straight onto a free plate, other IDs
/// into empty cookware.
/// </summary>
public class MainIngredientsHandler : MonoBehaviour
{
    public GameObject[] ingredientsArray;
    public GameObject[] ingredientsPlacement;

    public int factoryID;

    RaycastHit hitInfo;
    Ray ray;

    void Start()
    {
    }

    private void Update()
    {

        managePlayerTouch();

    }

    void managePlayerTouch()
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
            return;
        }

        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject OBJ = hitInfo.transform.gameObject;

            // The MaxCount cap is enforced through CanCreate, which placeIngredient clears once
            // the count reaches MaxCount.
            if (OBJ.tag == "ingredient" && OBJ.name == gameObject.name && MainGameController.mainIngredientsInfo[factoryID - 1].CanCreate)
            {
                Debug.Log("Place Main Ingredient Part1");
                placeIngredient();
            }
        }
    }

    void placeIngredient()
    {
        int ingredientID = factoryID - 1;

        int availableID = -1;
        if (factoryID == 1 || factoryID == 2)
        {
            for (int i = 0; i < ingredientsPlacement.Length; i++)
            {
                // For plates a free slot is an inactive placement object, which is then activated.
                if (ingredientsPlacement[i].activeInHierarchy == false)
                {
                    availableID = i;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < ingredientsPlacement.Length; i++)
            {
                if (ingredientsPlacement[i].activeInHierarchy == true && ingredientsPlacement[i].GetComponent<CookingWareHandler>().isCookingWareEmpty == true)
                {
                    availableID = i;
                    break;
                }

            }
        }

        // The count is raised before checking for a free slot; if none was found, availableID
        // stays -1 and indexing below throws after the count has already changed.
        MainGameController.mainIngredientsInfo[ingredientID].CurrentCount++;
        int currentCount = MainGameController.mainIngredientsInfo[ingredientID].CurrentCount;
        int maxCount = MainGameController.mainIngredientsInfo[ingredientID].MaxCount;

        if(currentCount >= maxCount)
        {
            MainGameController.mainIngredientsInfo[ingredientID].CanCreate = false;
        }

        ingredientsPlacement[availableID].SetActive(true);
        GameObject myIngredient = Instantiate(ingredientsArray[ingredientID], new Vector3(0, 0, 0), Quaternion.Euler(90f, 180f, 0f));
        myIngredient.transform.parent = ingredientsPlacement[availableID].transform;
        // IngredientMover and IngredientsCookHandler parse the ID from this name after a
        // 4-character prefix, so placement names must be exactly 4 characters.
        string myTemp = myIngredient.transform.parent.name + "-" + myIngredient.name;
        myIngredient.name = myTemp;
        myIngredient.transform.localPosition = Vector3.zero;


        if (factoryID == 1 || factoryID == 2)
        {
            myIngredient.transform.parent.GetComponent<PlateHandler>().deliveryItemsContent.Add(factoryID);

            if (factoryID == 1)
            {
                myIngredient.transform.localPosition = new Vector3(myIngredient.transform.localPosition.x, myIngredient.transform.localPosition.y + 0.15f, myIngredient.transform.localPosition.z + 0.1f);
            }
            else
            {
                myIngredient.transform.localPosition = new Vector3(myIngredient.transform.localPosition.x, myIngredient.transform.localPosition.y + 0.05f, myIngredient.transform.localPosition.z + 0.1f);
            }
            myIngredient.transform.localScale = new Vector3(0.075f, 0.01f, 0.125f);
        }
        else
        {
            // Marks the ware busy; IngredientMover and BurntDish set it empty again when the item
            // leaves.
            ingredientsPlacement[availableID].GetComponent<CookingWareHandler>().isCookingWareEmpty = false;
            myIngredient.transform.localPosition = new Vector3(myIngredient.transform.localPosition.x + 0.125f, myIngredient.transform.localPosition.y, myIngredient.transform.localPosition.z + 0.05f);
            myIngredient.transform.localScale = new Vector3(0.05f, 0.01f, 0.05f);
        }
    }

}
