/*
 * Lets the player drag a spawned dressing and, on release, add it to the nearest cooked plate by
 * swapping the plate's first child for a dressed prefab loaded from Resources. Init reads the ID
 * digits from the object's name; they choose which plate tag to search and which prefab family
 * applies. While the mouse is held, Update moves the dressing to the pointer and keeps every other
 * Movmentchecking's check false. Release runs the placement once, restores all check flags and
 * destroys the dressing. On the level that unlocks the first main dressing, it also moves
 * TutorialControllerBake's steps.
 */
using UnityEngine;

public class DressingMover_3 : MonoBehaviour
{
    private bool dressingDragged;
    private int dressingID;
    private int factoryID;
    private GameObject[] serving;
    private GameObject tutorialManager;
    public Movmentchecking[] Movmentchecking;
    Vector3 _Pos;
    void Start()
    {
        Init();
    }
    private void Init()
    {
        // Starts true, so the dressing is already in a drag on its first frame and the first
        // release triggers placement.
        dressingDragged = true;
        char[] digits = "0123456789".ToCharArray();
        // Reads the dispenser's factoryID from the name; IDs 1 and 2 go to main dishes, others to
        // entrees, and dressingID + 4 (kept in factoryID) is recorded on the plate.
        int idStringStart = transform.name.IndexOfAny(digits);
        // Substring runs from the first digit to the end of the name, so the digits must end the
        // name or int.Parse throws; a name with no digit makes IndexOfAny return -1 and Substring
        // throws. Example: name "3" gives dressingID 3 and factoryID 7.
        string dressingIDString = transform.name.Substring(idStringStart);
        dressingID = int.Parse(dressingIDString);
        factoryID = dressingID + 4;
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
        // Refreshed every frame so objects created or destroyed since the last frame are included
        // when the check flags are cleared and restored.
        Movmentchecking = FindObjectsOfType<Movmentchecking>();
        // Needs this object's own check to be true. Once the drag starts, the loop below sets
        // every other check to false, so other items stay put.
        if (Input.GetMouseButton(0) && dressingDragged && gameObject.GetComponent<Movmentchecking>().check)
        {
            followInputPosition();
            foreach (Movmentchecking movemntChecker in Movmentchecking)
            {
                movemntChecker.check = false;
            }
            gameObject.GetComponent<Movmentchecking>().check = true;
        }
        // && binds tighter than ||, so this fires on mouse-up or on any frame with no mouse button
        // held and no touches. dressingDragged limits placement to a single run.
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
        Debug.LogError("*1*");
        float closestDistance = 100;
        int closestPlateIndex = -1;
        // Picks the nearest plate within 1 unit; closestDistance stays 100 when none qualifies,
        // which the range test below rejects.
        for (int i = 0; i < serving.Length; i++)
        {
            float tempDist = Vector3.Distance(serving[i].transform.position, transform.position);
            if (closestDistance >= tempDist && tempDist <= 1)
            {
                closestPlateIndex = i;
                closestDistance = tempDist;
            }
        }
        // This passes only when the loop found a plate, since closestDistance is then at most 1,
        // which keeps closestPlateIndex valid below.
        if (closestDistance > 0 && closestDistance <= 1.5f)
        {
            Debug.LogError("*2*");
            if (serving[closestPlateIndex].GetComponent<PlateHandler_3>().isMealCooked)
            {
                Debug.LogError("*3*");
                if (dressingID == 1)
                {
                    Debug.LogError("*4*");
                    // Only child 0 of the plate is checked and replaced. For a main dressing its
                    // name must contain M, and the D1/D2 tests stop a dressing from being added
                    // twice. A plate that already has the other dressing gets the combined MD1D2
                    // prefab.
                    GameObject child = serving[closestPlateIndex].transform.GetChild(0).gameObject;
                    string path = string.Empty;
                    if (child.name.Contains("M") && !child.name.Contains("D1"))
                    {
                        if (child.name.Contains("D2"))
                        {
                            Debug.Log("Adding Main Dressing D1 and D2");
                            // With selectedRestaurant 2, this path is
                            // Prefabs/Restaurant-2/Ingredients/MD1D2.
                            path = "Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Ingredients/MD1D2";
                        }
                        else
                        {
                            Debug.Log("Adding Main Dressing D1");
                            path = "Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Ingredients/MD1";
                        }
                        // factoryID is 5 for dressingID 1. It is recorded in the plate's delivery
                        // contents along with the visual swap.
                        serving[closestPlateIndex].transform.GetComponent<PlateHandler_3>().deliveryItemsContent.Add(factoryID);
                        // Unity names the copy after the loaded asset plus "(Clone)", for example
                        // "MD1(Clone)". The Contains tests above therefore see D1 on the next
                        // drop. Destroy takes effect at the end of the frame.
                        GameObject newDish = Instantiate(Resources.Load(path), child.transform.position, Quaternion.Euler(90, 180, 0)) as GameObject;
                        newDish.transform.parent = child.transform.parent;
                        Destroy(child);
                    }
                }
                else if (dressingID == 2)
                {
                    Debug.LogError("*5*");
                    GameObject child = serving[closestPlateIndex].transform.GetChild(0).gameObject;
                    string path = string.Empty;
                    // Same as the D1 branch: skipped if D2 is already there, and the combined
                    // prefab is used when D1 is present. factoryID recorded here is 6.
                    if (child.name.Contains("M") && !child.name.Contains("D2"))
                    {
                        if (child.name.Contains("D1"))
                        {
                            Debug.Log("Adding Main Dressing D1 and D2");
                            path = "Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Ingredients/MD1D2";
                        }
                        else
                        {
                            Debug.Log("Adding Main Dressing D2");
                            path = "Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Ingredients/MD2";
                        }
                        serving[closestPlateIndex].transform.GetComponent<PlateHandler_3>().deliveryItemsContent.Add(factoryID);
                        GameObject newDish = Instantiate(Resources.Load(path), child.transform.position, Quaternion.Euler(90, 180, 0)) as GameObject;
                        newDish.transform.parent = child.transform.parent;
                        Destroy(child);
                    }
                }
                else
                {
                    Debug.LogError("*6*");
                    GameObject child = serving[closestPlateIndex].transform.GetChild(0).gameObject;
                    // Any other dressingID applies the entree dressing. The child name must
                    // contain A and must not contain D1. factoryID is dressingID + 4, for example
                    // 7 for 3.
                    if (child.name.Contains("A") && !child.name.Contains("D1"))
                    {
                        Debug.Log("Adding Entree Dressing D1");
                        serving[closestPlateIndex].transform.GetComponent<PlateHandler_3>().deliveryItemsContent.Add(factoryID);
                        GameObject newDish = Instantiate(Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Ingredients/AD1"), child.transform.position, Quaternion.Euler(90, 180, 0)) as GameObject;
                        newDish.transform.parent = child.transform.parent;
                        Destroy(child);
                    }
                }
                // This runs whenever the plate's meal is cooked, whether or not a dressing was
                // added above. A step of 7 or less jumps to 11 and calls Dish1Cooked. A step of 12
                // or more is set to 3, then Dish2Cooked, PropogateToNextStep and
                // FinishTutorialSteps run in that order. Steps 8 to 11 change nothing.
                if (LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel &&
                    tutorialManager.GetComponent<TutorialControllerBake>().isTutorialActive)
                {
                    int stepCount = tutorialManager.GetComponent<TutorialControllerBake>().stepID;
                    Debug.LogError("dressing moved:\t" + stepCount);
                    if (stepCount <= 7)
                    {
                        stepCount = 11;
                        tutorialManager.GetComponent<TutorialControllerBake>().stepID = stepCount;
                        Debug.LogError("***DRESSING 1***");
                        tutorialManager.GetComponent<TutorialControllerBake>().Dish1Cooked();
                    }
                    else if (stepCount >= 12)
                    {
                        stepCount = 3;
                        tutorialManager.GetComponent<TutorialControllerBake>().stepID = stepCount;
                        Debug.LogError("***DRESSING 2***");
                        tutorialManager.GetComponent<TutorialControllerBake>().Dish2Cooked();
                        tutorialManager.GetComponent<TutorialControllerBake>().PropogateToNextStep();
                        tutorialManager.GetComponent<TutorialControllerBake>().FinishTutorialSteps();
                    }
                }
            }
        }
        // This runs on every release, placed or not. The parent is shown again, all check flags
        // are restored and the dressing is destroyed, so a missed drop simply throws it away. The
        // object must have a parent with a Renderer.
        transform.parent.GetComponent<Renderer>().enabled = true;
        dressingDragged = false;
        foreach (Movmentchecking movemntChecker in Movmentchecking)
        {
            movemntChecker.check = true;
        }
        Debug.Log("dressingDragged: " + dressingDragged);
        Destroy(transform.gameObject);
    }
    private void followInputPosition()
    {
        // The mouse z is 0, so the world point depends only on screen x and y under an
        // orthographic camera. Its z is then pinned to -0.5.
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f);
        transform.position = _Pos;
    }
}
