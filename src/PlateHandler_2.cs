/*
 * Handles a serving plate that the player drags to a customer or to the trash bin. Each frame
 * managePlayerTouch starts a drag when this plate is pressed, moves it with the pointer and, on
 * release, calls placeServingPlate. That method either discards the dish, returns the plate to its
 * start point, or hands deliveryItemsContent to a customer in reach. After a hand-off, Update
 * polls that customer's CustomerController flags: a correct order releases the ingredient's count
 * slot in MainGameController.mainIngredientsInfo and hides the plate, while an incorrect one only
 * sends it back. While dragging, it clears the check flag on every other Movmentchecking in the
 * scene, and each drop sets them all true again.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlateHandler_2 : MonoBehaviour
{
    /// <summary>
    /// Factory IDs added by MainIngredientsHandler_2 as ingredients land on this plate; the list is
    /// passed as the order and cleared when the dish is served correctly or binned.
    /// </summary>
    public List<int> deliveryItemsContent = new List<int>();
    public Movmentchecking[] Movmentchecking;

    /// <summary>
    /// True from a hand-off until the customer reports a result, which Update then consumes.
    /// </summary>
    bool checkServeStatus;
    bool plateDragged;
    /// <summary>
    /// The tag seen at Start; dragging switches the tag to "servingPlate" and each drop restores
    /// it.
    /// </summary>
    string initialTag;
    Vector3 initialPosition;
    GameObject servedCustomer;
    private RaycastHit hitInfo;
    private Ray ray;
    private Vector3 _Pos;

    private Ray emptyRay = new Ray();

    GameObject trashbin;
    GameObject tutorialManager;
    void Start()
    {
        servedCustomer = null;
        checkServeStatus = false;
        initialTag = gameObject.tag;
        plateDragged = false;
        initialPosition = transform.position;
        trashbin = GameObject.FindGameObjectWithTag("trashbin");
        tutorialManager = GameObject.FindGameObjectWithTag("tutorialManager");
    }

    void Update()
    {
        // Rebuilt every frame, so objects added after Start are included when the flags are
        // toggled.
        Movmentchecking = FindObjectsOfType<Movmentchecking>();
        managePlayerTouch();

        if (checkServeStatus == true && servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasMainOrderCorrect == true)
        {
            checkServeStatus = false;
            servedCustomer.GetComponent<CustomerController>().wasMainOrderCorrect = false;
            deliveryItemsContent.Clear();

            // Takes the plate's first child as the dish; a name containing "M" frees slot 0,
            // otherwise one containing "A" frees slot 1.
            GameObject ingredientObject = transform.GetChild(0).gameObject;
            string ingredientID = ingredientObject.name;
            Debug.Log("ingredientID: " + ingredientID);

            if (ingredientID.Contains("M") == true)
            {
                MainGameController.mainIngredientsInfo[0].CurrentCount -= 1;
                MainGameController.mainIngredientsInfo[0].CanCreate = true;
            }
            else if (ingredientID.Contains("A") == true)
            {
                MainGameController.mainIngredientsInfo[1].CurrentCount -= 1;
                MainGameController.mainIngredientsInfo[1].CanCreate = true;
            }

            Destroy(ingredientObject);
            servedCustomer = null;
            resetPosition();

            transform.gameObject.SetActive(false);
        }

        // An incorrect order keeps the dish and its content list on the plate and only moves the
        // plate back to its start point.
        if (checkServeStatus == true && servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasMainOrderInCorrect == true)
        {
            checkServeStatus = false;
            servedCustomer.GetComponent<CustomerController>().wasMainOrderInCorrect = false;
            servedCustomer = null;
            resetPosition();
        }
    }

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
            // Without a new press a default Ray is used, so a drag can only begin on a press
            // frame.
            ray = emptyRay;
        }

        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject objectHit = hitInfo.transform.gameObject;

            // The tag must contain "servingPlate" and the name must equal this plate's name, so
            // only the pressed plate starts dragging.
            if (objectHit.tag.Contains("servingPlate") == true && objectHit.name == gameObject.name)
            {
                gameObject.tag = "servingPlate";
                plateDragged = true;
            }
        }

        // Dragging goes on only while the button is held and this plate still has its check flag;
        // clearing every other flag keeps other plates from following the pointer and ingredient
        // sources from placing until the drop.
        if (Input.GetMouseButton(0) == true && plateDragged == true && gameObject.GetComponent<Movmentchecking>().check)
        {
            followInputPosition();
            foreach(Movmentchecking script in Movmentchecking)
            {
                script.check = false;
            }
            gameObject.GetComponent<Movmentchecking>().check = true;
        }

        // The drop also fires when there are no touches and the mouse is not held, as once a
        // finger is lifted.
        if ((Input.GetMouseButtonUp(0) == true || !Input.GetMouseButton(0) && Input.touches.Length < 1))
        {
            if (plateDragged == true)
                placeServingPlate();
        }
    }

    private void placeServingPlate()
    {
        GameObject[] customerArr = GameObject.FindGameObjectsWithTag("customer");
        // The bin is tested first, and only outside the tutorial: a distance above 0 and up to 1
        // world unit counts as over the bin.
        if (!tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
        {
            float distanceToTrashbin = Vector3.Distance(trashbin.transform.position, gameObject.transform.position);
            if (distanceToTrashbin > 0 && distanceToTrashbin <= 1f)
            {
                //throw in trash bin
                GameObject ingredientObject = transform.GetChild(0).gameObject;
                string ingredientID = ingredientObject.name;
                Debug.Log("ingredientID: " + ingredientID);
                // Only a dish whose name contains "D" and also "M" or "A" is discarded, releasing
                // the matching count slot and hiding the plate; any other content just sends the
                // plate back.
                if (ingredientID.Contains("D") == true)
                {
                    if (ingredientID.Contains("M") == true || ingredientID.Contains("A") == true)
                    {
                        deliveryItemsContent.Clear();
                        if (ingredientID.Contains("M") == true)
                        {
                            MainGameController.mainIngredientsInfo[0].CurrentCount -= 1;
                            MainGameController.mainIngredientsInfo[0].CanCreate = true;
                        }
                        else if (ingredientID.Contains("A") == true)
                        {
                            MainGameController.mainIngredientsInfo[1].CurrentCount -= 1;
                            MainGameController.mainIngredientsInfo[1].CanCreate = true;
                        }
                        AudioController.Instance.PlayEffect(trashbin.GetComponent<TrashBinController>().deleteSfx);

                        Destroy(ingredientObject);
                        resetPosition();

                        transform.gameObject.SetActive(false);
                        gameObject.tag = initialTag;
                        plateDragged = false;
                        foreach (Movmentchecking script in Movmentchecking)
                        {
                            script.check = true;
                        }
                        Debug.Log("Product thrown in bin.");
                    }
                    else
                    {
                        resetPosition();
                        gameObject.tag = initialTag;
                        plateDragged = false;
                        foreach (Movmentchecking script in Movmentchecking)
                        {
                            script.check = true;
                        }
                    }
                }
                else
                {
                    resetPosition();
                    gameObject.tag = initialTag;
                    plateDragged = false;
                    foreach (Movmentchecking script in Movmentchecking)
                    {
                        script.check = true;
                    }
                }
                return;
            }
        }
        // With no customer in the scene the plate returns to its start point.
        if (customerArr.Length < 1)
        {
            Debug.Log("No customer");
            resetPosition();
            gameObject.tag = initialTag;
            plateDragged = false;
            foreach (Movmentchecking script in Movmentchecking)
            {
                script.check = true;
            }
            return;
        }

        bool delivered = false;
        GameObject targetCustomer = null;
        // The loop does not stop at the first match, so when several customers are close enough
        // the last one in the array gets the plate.
        for (int i = 0; i < customerArr.Length; i++)
        {
            if (customerArr[i].GetComponent<CustomerController>().isCloseEnoughToDelivery == true)
            {
                targetCustomer = customerArr[i];
                delivered = true;
            }
        }

        // On a hand-off the plate stays where it was dropped; Update resets or hides it once the
        // customer has judged the order.
        if (delivered == true)
        {
            Debug.Log("Delivered to customer");
            gameObject.tag = initialTag;
            servedCustomer = targetCustomer;
            checkServeStatus = true;
            targetCustomer.GetComponent<CustomerController>().receiveOrder(deliveryItemsContent);
        }
        else
        {
            Debug.Log("Not delivered to customer");
            gameObject.tag = initialTag;
            resetPosition();
        }

        plateDragged = false;
        foreach (Movmentchecking script in Movmentchecking)
        {
            script.check = true;
        }
    }

    private void resetPosition()
    {
        transform.position = initialPosition;
    }

    /// <summary>
    /// Puts the plate at the pointer's world position with z fixed at -0.5, so it keeps a constant
    /// depth while dragged.
    /// </summary>
    private void followInputPosition()
    {
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f);
        transform.position = _Pos;
    }
}
