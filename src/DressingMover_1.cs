/*
 * Drives a dressing from its spawn until release. While the left button is held and its movement
 * lock allows it, the dressing follows the pointer and takes the lock from every other
 * Movmentchecking. On release it looks for the nearest serving plate within 1 unit whose meal is
 * cooked. It swaps that plate's first child for a dressed food prefab loaded from Resources and
 * records its factoryID on the plate. It can advance the bake tutorial. Whatever happened, it then
 * re-shows its parent source, releases all locks and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class DressingMover_1 : MonoBehaviour
{
    private bool dressingDragged;
    private int dressingID;
    private int factoryID;
    private GameObject[] serving;
    private GameObject tutorialManager;

    public Movmentchecking[] Movmentchecking;

    private Vector3 _Pos;

    void Start()
    {
        Init();
    }

    private void Init()
    {
        dressingDragged = true;

        char[] charSet = "0123456789".ToCharArray();
        // The ID is read from the first digit to the end of the name. A name of "2" gives
        // dressingID 2 and factoryID 6. A name with no digit makes IndexOfAny return -1, and
        // Substring then throws.
        int indexOfNumberStarts = transform.name.IndexOfAny(charSet);
        string dressingNum = transform.name.Substring(indexOfNumberStarts);
        dressingID = int.Parse(dressingNum);
        factoryID = dressingID + 4;

        // Dressings 1 and 2 look only at main-dish plates; every other ID looks at entree plates.
        if (dressingID == 1 || dressingID == 2)
        {
            serving = GameObject.FindGameObjectsWithTag("servingPlate-main");
        }
        else
        {
            serving = GameObject.FindGameObjectsWithTag("servingPlate-antree");
        }

        tutorialManager = GameObject.FindGameObjectWithTag("tutorialManager");
    }

    void Update()
    {
        // The lock list is refreshed from the scene every frame, so objects spawned later are
        // included.
        Movmentchecking = FindObjectsOfType<Movmentchecking>();
        // Mouse Left Button drag
        if (Input.GetMouseButton(0) && dressingDragged && gameObject.GetComponent<Movmentchecking>().check)
        {
            followInputPosition();
            // do not check another gameobject
            foreach (var movment in Movmentchecking)
            {
                movment.check = false;
            }
            // but check yourself need
            gameObject.GetComponent<Movmentchecking>().check = true;
        }

        // Mouse Left Button Release OR Touch Release
        if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0) && Input.touches.Length < 1)
        {
            if (dressingDragged)
            {
                checkCorrectDressingPlacement();
            }
        }
    }

    private void checkCorrectDressingPlacement()
    {
        // for placing Dressing to correct order
        float closestDistance = 100.0f;
        int closestPlateIndex = -1;
        for (int servingIndex = 0; servingIndex < serving.Length; servingIndex++)
        {
            float newFoundDistance = Vector3.Distance(serving[servingIndex].transform.position, transform.position);
            // >= lets a later plate at an equal distance replace an earlier one. With plates at
            // 0.4 and 0.9 units, the 0.4 plate wins, and a plate at 1.2 units is never chosen.
            if (closestDistance >= newFoundDistance && newFoundDistance <= 1f)
            {
                closestPlateIndex = servingIndex;
                closestDistance = newFoundDistance;
            }
        }
        
        // With no plate in range closestDistance stays 100, so the test fails before serving[-1] is
        // read. A distance of exactly 0 is rejected as well.
        if (closestDistance > 0.0f && closestDistance <= 1.0f && serving[closestPlateIndex].GetComponent<PlateHandler_1>().isMealCooked)
        {
            if (dressingID == 1)
            {
                // The food is taken as the plate's first child. It is changed only when its name
                // contains "M" and not "D1", so a dish already dressed with 1 is left as it is.
                GameObject tempFood = serving[(closestPlateIndex)].transform.GetChild(0).gameObject;
                string resourceToLoad = string.Empty;
                // Added Dressing
                if (tempFood.name.Contains("M") && !tempFood.name.Contains("D1"))
                {

                    // A food that already carries D2 moves to the combined MD1D2 prefab, so the
                    // two dressings stack rather than replace each other.
                    if (tempFood.name.Contains("D2"))
                    {
                        Debug.Log("Adding Main Dressing D1 and D2");
                        resourceToLoad = "Prefabs/Restaurant-" + MapController.selectedRestaurant.ToString() + "/Ingredients/MD1D2";
                    }
                    else
                    {
                        Debug.Log("Adding Main Dressing D1");
                        resourceToLoad = "Prefabs/Restaurant-" + MapController.selectedRestaurant.ToString() + "/Ingredients/MD1";
                    }
                    // factoryID is recorded only when the food is swapped. The new prefab takes
                    // the old food's position and parent before the old one is destroyed.
                    serving[(closestPlateIndex)].transform.GetComponent<PlateHandler_1>().deliveryItemsContent.Add(factoryID);
                    GameObject newFood = Instantiate(Resources.Load(resourceToLoad), tempFood.transform.position, Quaternion.Euler(90f, 180f, 0f)) as GameObject;
                    newFood.transform.parent = tempFood.transform.parent;
                    Destroy(tempFood);
                }
            }
            else if (dressingID == 2)
            {
                GameObject tempFood = serving[(closestPlateIndex)].transform.GetChild(0).gameObject;
                string resourceToLoad = string.Empty;
                // Added Dressing
                if (tempFood.name.Contains("M") && !tempFood.name.Contains("D2"))
                {
                    if(tempFood.name.Contains("D1")) 
                    {
                        Debug.Log("Adding Main Dressing D1 and D2");
                        resourceToLoad = "Prefabs/Restaurant-" + MapController.selectedRestaurant.ToString() + "/Ingredients/MD1D2";
                    }
                    else 
                    {
                        Debug.Log("Adding Main Dressing D2");
                        resourceToLoad = "Prefabs/Restaurant-" + MapController.selectedRestaurant.ToString() + "/Ingredients/MD2";
                    }
                    serving[(closestPlateIndex)].transform.GetComponent<PlateHandler_1>().deliveryItemsContent.Add(factoryID);
                    GameObject newFood = Instantiate(Resources.Load(resourceToLoad), tempFood.transform.position, Quaternion.Euler(90f, 180f, 0f)) as GameObject;
                    newFood.transform.parent = tempFood.transform.parent;
                    Destroy(tempFood);
                }
            }
            else
            {
                GameObject tempFood = serving[(closestPlateIndex)].transform.GetChild(0).gameObject;
                // Any dressingID other than 1 or 2 applies AD1 to entree food that does not yet
                // contain "D1". It records dressingID + 4.
                if (tempFood.name.Contains("A") && !tempFood.name.Contains("D1"))
                {
                    Debug.Log("Adding Entree Dressing D1");
                    serving[(closestPlateIndex)].transform.GetComponent<PlateHandler_1>().deliveryItemsContent.Add(factoryID);
                    GameObject newFood = Instantiate(Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant.ToString() + "/Ingredients/AD1"), tempFood.transform.position, Quaternion.Euler(90f, 180f, 0f)) as GameObject;
                    newFood.transform.parent = tempFood.transform.parent;
                    Destroy(tempFood);
                }
            }

            // This runs after any valid drop on a cooked plate, even if the food did not match. A
            // step of 7 or less jumps to 11 and reports dish 1. A step of 12 or more jumps to 3,
            // reports dish 2 and ends the tutorial. Steps 8 to 11 change nothing.
            if (LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel && tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
            {
                int stepID = tutorialManager.GetComponent<TutorialControllerBake>().stepID;
                if (stepID <= 7)
                {
                    stepID = 11;
                    tutorialManager.GetComponent<TutorialControllerBake>().stepID = stepID;
                    tutorialManager.GetComponent<TutorialControllerBake>().Dish1Cooked();
                }
                else if (stepID >= 12)
                {
                    stepID = 3;
                    tutorialManager.GetComponent<TutorialControllerBake>().stepID = stepID;
                    tutorialManager.GetComponent<TutorialControllerBake>().Dish2Cooked();
                    tutorialManager.GetComponent<TutorialControllerBake>().PropogateToNextStep();
                    tutorialManager.GetComponent<TutorialControllerBake>().FinishTutorialSteps();
                }
            }
        }

        // This part runs on every release, placed or not. It re-shows the source hidden by
        // placeDressing and releases every lock, and the dressing is then destroyed.
        transform.parent.GetComponent<Renderer>().enabled = true;
        dressingDragged = false;
        // Release every movement lock
        foreach (var movment in Movmentchecking)
        {
            movment.check = true;
        }

        Debug.Log("dressingDragged: " + dressingDragged);
        Destroy(transform.gameObject);
    }

    private void followInputPosition()
    {
        // This code for Mouse dragging
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Depth is fixed at -0.5 whatever the camera returns, and only x and y follow the pointer.
        _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f);
        transform.position = _Pos;
    }
}
