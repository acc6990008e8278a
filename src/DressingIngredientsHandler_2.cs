using UnityEngine;
using FoodVenture;

/// <summary>
/// Handles the logic when player taps the incredient
/// </summary>
public class DressingIngredientsHandler_2 : MonoBehaviour
{
    #region PUBLIC_VARS
    public GameObject[] ingredientsArray;   //To hold all the ingredients objects
    public int factoryID;                   //Unique ID fo the ingredient
    #endregion

    #region PRIVATE_VARS
    private RaycastHit hitInfo;             //Hit Variable for raycast hit
    private Ray ray;                        //Raycast from camera
    #endregion

    #region UNITY_CALLBACKS
    void Start()
    {
        
    }//Start()

    void Update()
    {
        managePlayerTouch();
    }//Update()
    #endregion

    #region CUSTOM_FUNCTIONS
    
    /// <summary>
    /// Method to manage the player touch Raycast
    /// </summary>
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
            // Only a new touch or mouse press starts a spawn; held or idle input does nothing.
            return;
        }
        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject TouchedObject = hitInfo.transform.gameObject;
            if (TouchedObject.tag == "ingredient")
            {
                if (TouchedObject.name == this.gameObject.name)
                {
                    // Taps are ignored while another object holds the shared drag lock (check is
                    // false).
                    if (this.gameObject.GetComponent<Movmentchecking>().check)
                    {
                        placeDressing();
                    }
                }
            }
        }
    }//managePlayerTouch()

    /// <summary>
    /// Method to spawn the dressing at this dispenser
    /// </summary>
    private void placeDressing()
    {
        // Dispenser 3 hides its own renderer while its dressing exists; DressingMover_2 turns the
        // parent renderer back on when the dressing is dropped.
        if(this.factoryID == 3)
        {
            this.transform.GetComponent<Renderer>().enabled = false;
        }
        Vector3 dressPosition = this.transform.position;
        // factoryID is 1-based while ingredientsArray is 0-based, so factoryID 1 uses element 0; a
        // factoryID of 0 or above the array length throws.
        int index = factoryID - 1;
        GameObject dressing = Instantiate(ingredientsArray[index], dressPosition, Quaternion.Euler(90, 180, 0));
        dressing.transform.parent = this.transform;
        // The spawned dressing's name is the factory ID as digits, which DressingMover_2 parses
        // back into its dressing ID.
        dressing.name = factoryID.ToString();
        // A dispenser holds at most one dressing: the older child at index 0 is destroyed when a
        // new one is spawned.
        if(dressing.transform.parent.childCount > 1)
        {
            Destroy(dressing.transform.parent.GetChild(0).gameObject);
        }
        dressing.GetComponent<DressingMover_2>().enabled = true;

        if (factoryID == 3)
        {
            dressing.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        }
        else
        {
            dressing.transform.localScale = new Vector3(0.075f, 0.075f, 0.125f);
        }
    }//placeDressing()
    #endregion
}//class
