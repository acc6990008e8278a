/*
 * Turns a dressing object into a drag that follows the pointer from its first frame and, on
 * release, applies itself to the nearest serving plate within one unit. Applying means swapping
 * the plate's first child for a dressed product prefab and adding factoryID to that plate's
 * PlateHandler contents. While dragging it clears every Movmentchecking flag except its own, so
 * nothing else moves, and on release it sets all flags back to true. Each release re-shows the
 * parent's renderer and destroys the dressing, whether or not it landed. On the dressing unlock
 * level, a drop in range also advances TutorialControllerCook.
 */
using UnityEngine;

public class DressingMover : MonoBehaviour
{
    /// <summary>
    /// Init sets this to true, so the dressing tracks the pointer without a press. It goes false
    /// only on release, just before destruction.
    /// </summary>
    private bool dressingDragged;
    private int dressingID;
    /// <summary>
    /// Equals dressingID plus 4 and is the value recorded on the plate: dressingID 1 records 5, and
    /// 3 records 7.
    /// </summary>
    private int factoryID;
    private GameObject[] serving;
    private GameObject tutorialManager;
    public Movmentchecking[] Movmentchecking;

    Vector3 _Pos;

    // Use this for initialization
    void Start()
    {
        Init();
    }

    void Init()
    {
        dressingDragged = true;
        char[] charArray = "0123456789".ToCharArray();
        // The name must contain a digit, and everything from the first digit on must parse as an
        // int: "Dressing2" gives dressingID 2. With no digit, IndexOfAny returns -1, which
        // Substring rejects.
        int _index = transform.name.IndexOfAny(charArray);
        string _parseValue = transform.name.Substring(_index);
        dressingID = int.Parse(_parseValue);
        factoryID = dressingID + 4;
        // IDs 1 and 2 search main-course plates and every other ID searches entree plates. The
        // list is fetched once, so plates created later are not considered.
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
        Movmentchecking = GameObject.FindObjectsOfType<Movmentchecking>();
        // Following needs the left button held and this object's own Movmentchecking.check still
        // true, so that component must be on this object.
        if (Input.GetMouseButton(0) && dressingDragged && this.gameObject.GetComponent<Movmentchecking>().check)
        {
            followInputPosition();
            // Clearing every flag and then restoring only this one leaves this object as the only
            // draggable that can move.
            foreach (var g in Movmentchecking)
            {
                g.check = false;
            }
            this.gameObject.GetComponent<Movmentchecking>().check = true;
        }
        // Release is a mouse-up, or no touch while the mouse is not held, so a mouse drag lasts
        // until the button is let go.
        if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0) && Input.touches.Length < 1)
        {
            // If the mouse is not held on the first frame, this runs at once and the dressing is
            // placed or discarded immediately.
            if (dressingDragged)
            {
                checkCorrectDressingPlacement();
            }
        }
    }

    void checkCorrectDressingPlacement()
    {
        // Starts at 100, meaning none found, and only plates within 1 unit can lower it. Because
        // of >=, a tie goes to the later plate in the array.
        float _closestDistance = 100f;
        int _closestPlateIndex = -1;
        for (int i = 0; i < serving.Length; i++)
        {
            float _distance = Vector3.Distance(serving[i].transform.position, transform.position);
            if (_closestDistance >= _distance && _distance <= 1)
            {
                _closestPlateIndex = i;
                _closestDistance = _distance;
            }
        }

        // With no plate in range the distance stays 100 and nothing is applied. Exactly 0 is also
        // rejected, so _closestPlateIndex is never -1 inside this block.
        if (_closestDistance > 0 && _closestDistance <= 1)
        {
            if (dressingID == 1)
            {
                GameObject _dish = serving[_closestPlateIndex].transform.GetChild(0).gameObject;
                string _path = string.Empty;
                // Needs a main dish (name contains M) that lacks D1. A dish already holding D2
                // becomes MD1D2, otherwise MD1. A dish that already has D1 is left untouched and
                // nothing is recorded.
                if (_dish.name.Contains("M") && !_dish.name.Contains("D1"))
                {
                    if (_dish.name.Contains("D2"))
                    {
                        Debug.Log("Adding Main Dressing D1 and D2");
                        _path = "Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/MD1D2";
                    }
                    else
                    {
                        Debug.Log("Adding Main Dressing D1");
                        _path = "Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/MD1";
                    }
                    serving[_closestPlateIndex].transform.GetComponent<PlateHandler>().deliveryItemsContent.Add(factoryID);
                    // The replacement takes the old dish's position, a fixed rotation, the old
                    // dish's parent and a fixed local scale, and then the old dish is destroyed.
                    GameObject _newDish = Instantiate(Resources.Load(_path), _dish.transform.position, Quaternion.Euler(90, 180, 0)) as GameObject;
                    _newDish.transform.parent = _dish.transform.parent;
                    _newDish.transform.localScale = new Vector3(0.07f, 0.004124201f, 0.08f);
                    Destroy(_dish);
                }
            }
            else if (dressingID == 2)
            {
                GameObject _dish = serving[_closestPlateIndex].transform.GetChild(0).gameObject;
                string _path = string.Empty;
                // Mirrors the D1 case: it applies only when D2 is absent, and combines with an
                // existing D1 into MD1D2.
                if (_dish.name.Contains("M") && !_dish.name.Contains("D2"))
                {
                    if (_dish.name.Contains("D1"))
                    {
                        Debug.Log("Adding Main Dressing D1 and D2");
                        _path = "Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/MD1D2";
                    }
                    else
                    {
                        Debug.Log("Adding Main Dressing D2");
                        _path = "Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/MD2";
                    }
                    serving[_closestPlateIndex].transform.GetComponent<PlateHandler>().deliveryItemsContent.Add(factoryID);
                    GameObject _newDish = Instantiate(Resources.Load(_path), _dish.transform.position, Quaternion.Euler(90, 180, 0)) as GameObject;
                    _newDish.transform.parent = _dish.transform.parent;
                    _newDish.transform.localScale = new Vector3(0.07f, 0.004124201f, 0.08f);
                    Destroy(_dish);
                }
            }
            else
            {
                GameObject _dish = serving[_closestPlateIndex].transform.GetChild(0).gameObject;
                // Entree dishes (name contains A) get the AD1 prefab once. Its x scale is 0.08,
                // where main dishes use 0.07.
                if (_dish.name.Contains("A") && !_dish.name.Contains("D1"))
                {
                    Debug.Log("Adding Entree Dressing D1");
                    serving[_closestPlateIndex].transform.GetComponent<PlateHandler>().deliveryItemsContent.Add(factoryID);
                    GameObject _newDish = Instantiate(Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/AD1"), _dish.transform.position, Quaternion.Euler(90, 180, 0)) as GameObject;
                    _newDish.transform.parent = _dish.transform.parent;
                    _newDish.transform.localScale = new Vector3(0.08f, 0.004124201f, 0.08f);
                    Destroy(_dish);
                }
            }

            // Runs on any drop within range on this level, even when the dish was already dressed
            // and nothing changed.
            if (LevelsController.selectedLevel == GameData.unlockMainDishDressing1AtLevel)
            {
                if (tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
                {
                    int _stepID = tutorialManager.GetComponent<TutorialControllerCook>().stepID;
                    Debug.LogError("dressing moved:\t" + _stepID);

                    // Step 6 or below marks the first dish done. Step 9 or above marks the second,
                    // sets stepID to 3, advances, and then finishes the tutorial, in that order.
                    // Steps 7 and 8 do nothing here.
                    if (_stepID <= 6)
                    {
                        _stepID = 7;
                        Debug.LogError("here 1");
                        tutorialManager.GetComponent<TutorialControllerCook>().Dish1Cooked();
                    }
                    else if (_stepID >= 9)
                    {
                        _stepID = 3;
                        Debug.LogError("here 2");
                        tutorialManager.GetComponent<TutorialControllerCook>().Dish2Cooked();
                        tutorialManager.GetComponent<TutorialControllerCook>().stepID = _stepID;
                        tutorialManager.GetComponent<TutorialControllerCook>().PropogateToNextStep();
                        tutorialManager.GetComponent<TutorialControllerCook>().FinishTutorialSteps();
                    }
                }
            }
        }


        // The dressing must have a parent with a Renderer.
        transform.parent.GetComponent<Renderer>().enabled = true;
        foreach (var g in Movmentchecking)
        {
            g.check = true;
        }
        dressingDragged = false;
        Debug.Log("dressingDragged: " + dressingDragged);
        Destroy(transform.gameObject);
    }

    void followInputPosition()
    {
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f);
        // The object sits 0.5 units above the pointer with z pinned at -0.5: a pointer at world
        // (2, 1) puts it at (2, 1.5, -0.5).
        transform.position = _Pos + new Vector3(0, 0.5f, 0);

    }

}
