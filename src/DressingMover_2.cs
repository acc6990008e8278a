/*
 * Moves a spawned dressing with the pointer and, on release, applies it to the dish on the nearest
 * serving plate before destroying itself. Init reads the dressing number from the object's name
 * and chooses main or entree plates by it. Update follows the pointer while the button is held and
 * calls checkCorrectDressingPlacement once the press ends. The check flags of all Movmentchecking
 * components act as a shared lock: moving clears them all but this one's, and the drop sets them
 * all back to true.
 */
using UnityEngine;

/// <summary>
/// Script to drag the Dressing to simang dish
/// </summary>
public class DressingMover_2 : MonoBehaviour
{
    #region PRIVATE_VARS
    /// <summary>
    /// Set true in Init, so the dressing follows the pointer from its first frame without a
    /// separate pick-up; cleared when it is dropped.
    /// </summary>
    private bool dressingDragged;               //Flag if dressing is being dragged
    private int dressingID;                     //ID of the Dressing
    private int factoryID;                      //Item ID recorded on the plate (dressingID + 4)
    private GameObject[] serving;               //To Hold Servings Objects
    private GameObject tutorialManager;         //To Hold Tutorial Manager
    /// <summary>
    /// Refilled every frame in Update from all Movmentchecking components in the scene, so the lock
    /// covers objects created since the last frame.
    /// </summary>
    public Movmentchecking[] Movmentchecking;   //To Hold MovementChecking script along with check flag
    private Vector3 _Pos;                       //to hold the position of the object
    #endregion

    #region UNITY_CALLBACKS
    void Start()
    {
        Init();
    }//Start()
    #endregion

    #region CUSTOM_FUNCTIONS
    
    /// <summary>
    /// Method to Initialize
    /// </summary>
    private void Init()
    {
        dressingDragged = true;
        // The dressing number is everything from the first digit of the name onward, so the name
        // must contain a digit and that tail must parse as an int; a name of "3" gives dressingID
        // 3 and factoryID 7.
        char[] _digits = "0123456789".ToCharArray();
        int _index = transform.name.IndexOfAny(_digits);
        string _sIndex = transform.name.Substring(_index);
        dressingID = int.Parse(_sIndex);
        factoryID = dressingID + 4;
        // Dressings 1 and 2 look for main-dish plates; any other number counts as the entree
        // dressing. The plate list is gathered only once, here.
        if (dressingID == 1 || dressingID == 2)
        {
            serving = GameObject.FindGameObjectsWithTag("servingPlate-main");
        }
        else
        {
            serving = GameObject.FindGameObjectsWithTag("servingPlate-antree");
        }
        tutorialManager = GameObject.FindGameObjectWithTag("tutorialManager");
    }//Init()

    void Update()
    {
        Movmentchecking = FindObjectsOfType<Movmentchecking>();
        if (Input.GetMouseButton(0) && dressingDragged == true)
        {
            // Only an object whose own flag is still true may move: it clears every flag and then
            // sets its own back, so other draggables stop following the pointer until the drop
            // restores them.
            if (this.gameObject.GetComponent<Movmentchecking>().check == true)
            {
                followInputPosition();
                foreach (Movmentchecking mvt in Movmentchecking)
                {
                    mvt.check = false;
                }
                this.gameObject.GetComponent<Movmentchecking>().check = true;
            }
        }
        // With no touches this fires only once the mouse is not held, so a mouse drag ends as soon
        // as the button is released.
        if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0) && Input.touches.Length < 1)
        {
            if (dressingDragged == true)
            {
                checkCorrectDressingPlacement();
            }
        }
    }//Update()

    
    /// <summary>
    /// Method to check if the dressing is placed over Simang Dish
    /// </summary>
    private void checkCorrectDressingPlacement()
    {
        // Picks the nearest plate within 1 unit, and the later plate wins a tie because of >=. For
        // distances 0.8, 1.5 and 0.6 the loop ends at index 2 with 0.6. With none in range
        // closestDistance stays 100.
        float closestDistance = 100;
        int closestServingID = -1;
        for (int i = 0; i < serving.Length; i++)
        {
            float currDist = Vector3.Distance(serving[i].transform.position, this.transform.position);
            if (closestDistance >= currDist && currDist <= 1)
            {
                closestServingID = i;
                closestDistance = currDist;

            }
        }

        if (closestDistance > 0 && closestDistance <= 1)
        {
            if (dressingID == 1) //Main Dressing 1
            {
                // The plate's first child is its current dish, whose name marks what it holds: M
                // for a main dish, D1 or D2 for dressings already added.
                GameObject cookElement = serving[closestServingID].transform.GetChild(0).gameObject;
                string prefabPath = string.Empty;
                if (cookElement.name.Contains("M"))              //Check if Main Dish is present
                {
                    // Dressing 1 is skipped if D1 is already present; with D2 present the combined
                    // MD1D2 prefab is used, otherwise MD1. The plate's delivery list gets
                    // factoryID only when the dressing is applied.
                    if (!cookElement.name.Contains("D1"))
                    {
                        if (cookElement.name.Contains("D2"))
                        {
                            Debug.Log("Adding Main Dressing D1 and D2");
                            prefabPath = "Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/MD1D2";
                        }
                        else
                        {
                            Debug.Log("Adding Main Dressing D1");
                            prefabPath = "Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/MD1";
                        }
                        serving[closestServingID].transform.GetComponent<PlateHandler_2>().deliveryItemsContent.Add(factoryID);
                        // The new dish takes the old one's position and parent, and the old child
                        // is destroyed.
                        GameObject newDish = Instantiate(Resources.Load(prefabPath), cookElement.transform.position, Quaternion.Euler(90, 180, 0)) as GameObject;
                        newDish.transform.parent = cookElement.transform.parent;
                        Destroy(cookElement);
                    }
                }
            }
            else if (dressingID == 2)  //Main Dressing 2
            {
                GameObject cookElement = serving[closestServingID].transform.GetChild(0).gameObject;
                string prefabPath = string.Empty;
                if (cookElement.name.Contains("M"))              //Check if Main Dish is present
                {
                    // Same as the dressing 1 branch with D1 and D2 swapped, giving MD1D2 or MD2.
                    if (!cookElement.name.Contains("D2"))
                    {
                        if (cookElement.name.Contains("D1"))
                        {
                            Debug.Log("Adding Main Dressing D1 and D2");
                            prefabPath = "Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/MD1D2";
                        }
                        else
                        {
                            Debug.Log("Adding Main Dressing D2");
                            prefabPath = "Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/MD2";
                        }
                        serving[closestServingID].transform.GetComponent<PlateHandler_2>().deliveryItemsContent.Add(factoryID);
                        GameObject newDish = Instantiate(Resources.Load(prefabPath), cookElement.transform.position, Quaternion.Euler(90, 180, 0)) as GameObject;
                        newDish.transform.parent = cookElement.transform.parent;
                        Destroy(cookElement);
                    }
                }
            }
            else   //Antree Dressing 1
            {
                GameObject cookElement = serving[closestServingID].transform.GetChild(0).gameObject;
                // The entree dressing needs an A in the dish name, is skipped when D1 is present,
                // and always yields AD1.
                if (cookElement.name.Contains("A"))              //Check if Entree Dish is present
                {
                    if (!cookElement.name.Contains("D1"))
                    {
                        Debug.Log("Adding Entree Dressing D1");
                        serving[closestServingID].transform.GetComponent<PlateHandler_2>().deliveryItemsContent.Add(factoryID);
                        GameObject newDish = Instantiate(Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/AD1"), cookElement.transform.position, Quaternion.Euler(90, 180, 0)) as GameObject;
                        newDish.transform.parent = cookElement.transform.parent;
                        Destroy(cookElement);
                    }
                }
            }
            // Runs on any drop within range of a plate at the dressing unlock level, even if the
            // dressing was not applied. stepID 6 or lower calls Dish1Cooked; 9 or higher calls
            // Dish2Cooked, sets stepID to 3, then propagates and finishes the tutorial; 7 and 8 do
            // nothing.
            if (LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel)
            {
                if (tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
                {
                    int step = tutorialManager.GetComponent<TutorialControllerCook>().stepID;
                    Debug.LogError("dressing moved:\t" + step);
                    if(step <= 6)
                    {
                        step = 7;
                        Debug.LogError("here 1");
                        tutorialManager.GetComponent<TutorialControllerCook>().Dish1Cooked();
                    }
                    else if(step >= 9)
                    {
                        step = 3;
                        Debug.LogError("here 2");
                        tutorialManager.GetComponent<TutorialControllerCook>().Dish2Cooked();
                        tutorialManager.GetComponent<TutorialControllerCook>().stepID = step;
                        tutorialManager.GetComponent<TutorialControllerCook>().PropogateToNextStep();
                        tutorialManager.GetComponent<TutorialControllerCook>().FinishTutorialSteps();
                    }
                }
            }
        }
        // Shows the parent dispenser again, whose renderer DressingIngredientsHandler_2 hides when
        // it spawns dressing 3.
        this.transform.parent.GetComponent<Renderer>().enabled = true;
        dressingDragged = false;
        // Every drop, applied or not, releases the lock on all draggables and destroys this
        // dressing.
        foreach (Movmentchecking mvt in Movmentchecking)
        {
            mvt.check = true;
        }
        Debug.Log("dressingDragged: " + dressingDragged);
        Destroy(this.transform.gameObject);
    }//checkCorrectDressingPlacement()

    /// <summary>
    /// Method to follow the position
    /// </summary>
    private void followInputPosition()
    {
        // The screen point is mapped to world space and z is fixed at -0.5, so only x and y follow
        // the pointer.
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f);
        transform.position = _Pos;
    }//followInputPosition()
    #endregion
}//Class
