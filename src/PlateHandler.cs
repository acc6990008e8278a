/*
 * Lets one serving plate be dragged and dropped onto a customer or the trash bin. A tap or click
 * that hits this plate starts the drag. While the button is held the plate follows the pointer and
 * every other Movmentchecking is switched off so only it moves, and on release placeServingPlate
 * decides the outcome. Dropped near the trash bin, its dish is destroyed and the shared count is
 * lowered. Dropped while a customer is close enough, the content list goes to that customer, and
 * Update then polls the customer's verdict to clear the plate or send it back to its start.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlateHandler : MonoBehaviour
{
    /// <summary>
    /// checkServeStatus marks a delivery awaiting the customer's result; plateDragged stays set
    /// from press to release.
    /// </summary>
    private bool checkServeStatus, plateDragged;
    /// <summary>
    /// Source IDs added by placement, passed to receiveOrder on delivery, and cleared when the dish
    /// is served correctly or trashed.
    /// </summary>
    public  List<int> deliveryItemsContent = new List<int>();
    /// <summary>
    /// Tag at Start, restored after each drop because a drag sets the tag to "servingPlate".
    /// </summary>
    private string initialTag;
    private Vector3 initialPosition;
    private GameObject servedCustomer;
    private GameObject trashbin;
    private GameObject tutorialManager;
    public Movmentchecking[] Movmentchecking;
    private RaycastHit hitInfo;
    /// <summary>
    /// emptyRay replaces the ray on frames with no new press, so the last press's ray is not cast
    /// again.
    /// </summary>
    private Ray ray, emptyRay = new Ray();
    private Vector3 _Pos;

    // Start is called before the first frame update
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

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame so objects created since the last frame are included when checks
        // are switched off and on.
        Movmentchecking = FindObjectsOfType<Movmentchecking>();
        managePlayerTouch();
        // A correct order frees the plate: the flag is consumed, the child dish destroyed, and the
        // shared count for its kind lowered so more can be made.
        if(checkServeStatus && servedCustomer!=null && servedCustomer.GetComponent<CustomerController>().wasMainOrderCorrect){
            checkServeStatus = false;
            servedCustomer.GetComponent<CustomerController>().wasMainOrderCorrect = false;
            deliveryItemsContent.Clear();
            ///////////// GET ID OF THE MEAL,DECREMENT THE COUNT OF RESPECTIVE MEAL, UPDATE CAN CREATE FROM FALSE TO TRUE! 
            GameObject ingredient=transform.GetChild(0).gameObject;
            string ingredientID=ingredient.name;
            Debug.Log("ingredientID: "+ingredientID);
            // Checks the child's name: "M" maps to info entry 0, otherwise "A" to entry 1. "M" is
            // tested first, so a name with both lowers entry 0, and a name with neither lowers
            // nothing.
            if(ingredientID.Contains("M")){
                MainGameController.mainIngredientsInfo[0].CurrentCount--;
                MainGameController.mainIngredientsInfo[0].CanCreate = true;
            }
            else if(ingredientID.Contains("A")){
                MainGameController.mainIngredientsInfo[1].CurrentCount--;
                MainGameController.mainIngredientsInfo[1].CanCreate = true;
            }
            Destroy(ingredient);
            servedCustomer = null;
            resetPosition();
            // The plate stays hidden until a later placement activates it again.
            gameObject.SetActive(false);
        }
        // A wrong order only sends the plate back, keeping its dish and content for another try.
        if(checkServeStatus && servedCustomer!=null && servedCustomer.GetComponent<CustomerController>().wasMainOrderInCorrect){
            checkServeStatus = false;
            servedCustomer.GetComponent<CustomerController>().wasMainOrderInCorrect = false;
            servedCustomer = null;
            resetPosition();          
        }

    }

    void managePlayerTouch()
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
            ray = emptyRay;
        }

        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject touchedGameObject = hitInfo.transform.gameObject;
            // Contains accepts any tag holding "servingPlate"; the name check limits the drag to
            // the plate that was hit.
            if (touchedGameObject.tag.Contains("servingPlate"))
            {
                if (touchedGameObject.name == gameObject.name)
                {
                    gameObject.tag = "servingPlate";
                    plateDragged = true;
                }
            }
        }

        // Following needs this plate's own check to be set, so a plate whose check was switched
        // off by another plate's drag will not move.
        if (Input.GetMouseButton(0) && plateDragged && gameObject.GetComponent<Movmentchecking>().check == true)
        {
            followInputPosition();
            for (int i = 0; i < Movmentchecking.Length; i++)
            {
                Movmentchecking[i].check = false;
            }
            gameObject.GetComponent<Movmentchecking>().check = true;
        }

        // Release is detected by mouse-up or by no touches with the mouse not held; plateDragged
        // keeps this from placing a plate that is not being dragged.
        if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0) && Input.touches.Length < 1)
        {
            if (plateDragged)
            {
                placeServingPlate();
            }
        }
    }

    /// <summary>
    /// The trash bin is tried first, and only outside the tutorial; a plate not near the bin goes
    /// on to the customer check.
    /// </summary>
    void placeServingPlate()
    {
        GameObject[] customers;
        customers = GameObject.FindGameObjectsWithTag("customer");
        //bring to the plate to trashbin.

        if (tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive == false)
        {
            float dist;
            dist = Vector3.Distance(trashbin.transform.position, transform.position);

            // Within 1 unit of the bin counts as a drop there; a distance of exactly 0 does not.
            if (dist > 0 && dist <= 1)
            {
                GameObject ingredient=transform.GetChild(0).gameObject;
                string ingredientID=ingredient.name;
                Debug.Log("ingredientID: "+ingredientID);
                // A child whose name lacks "D" is not trashed; the plate just goes back to its
                // start.
                if(ingredientID.Contains("D") == false)
                {
                    resetPosition();
                    gameObject.tag = initialTag;
                    plateDragged = false;
                    for (int i = 0; i < Movmentchecking.Length; i++)
                    {
                        Movmentchecking[i].check = true;
                    }
                    return;
                }
                if(ingredientID.Contains("M") || ingredientID.Contains("A"))
                {
                    deliveryItemsContent.Clear();
                
                    if(ingredientID.Contains("M"))
                    {
                        MainGameController.mainIngredientsInfo[0].CurrentCount--;
                        MainGameController.mainIngredientsInfo[0].CanCreate = true;
                    }
                    else
                    {
                        MainGameController.mainIngredientsInfo[1].CurrentCount--;
                        MainGameController.mainIngredientsInfo[1].CanCreate = true;
                    }

                    AudioController.Instance.PlayEffect(trashbin.GetComponent<TrashBinController>().deleteSfx);
                    Destroy(ingredient);

                    resetPosition();
                    gameObject.SetActive(false);
                    gameObject.tag = initialTag;
                    plateDragged = false;
                    for (int i = 0; i < Movmentchecking.Length; i++)
                    {
                        Movmentchecking[i].check = true;
                    }
                    Debug.Log("Product thrown in bin.");
                    return;
                }
                else
                {
                    resetPosition();
                    gameObject.tag = initialTag;
                    plateDragged = false;
                    for (int i = 0; i < Movmentchecking.Length; i++)
                    {
                        Movmentchecking[i].check = true;
                    }
                    return;
                }
            }
        }

        if (customers.Length < 1)
        {
            Debug.Log("No customer");
            resetPosition();
            gameObject.tag = initialTag;
            plateDragged = false;
            for (int i = 0; i < Movmentchecking.Length; i++)
            {
                Movmentchecking[i].check = true;
            }
            return;
        }
        

        bool deliveredToCustomer = false;
        GameObject deliveredToCustomerObject = null;
        // If several customers are close enough, the last one in the found order gets the plate.
        for (int i = 0; i < customers.Length; i++)
        {
            if (customers[i].GetComponent<CustomerController>().isCloseEnoughToDelivery)
            {
                deliveredToCustomerObject = customers[i];
                deliveredToCustomer = true;
            }
        }

        if (deliveredToCustomer)
        {
            Debug.Log("Delivered to customer");
            gameObject.tag = initialTag;
            servedCustomer = deliveredToCustomerObject;
            checkServeStatus = true;
            // The plate stays where it was dropped; Update moves it on once the customer sets its
            // result.
            deliveredToCustomerObject.GetComponent<CustomerController>().receiveOrder(deliveryItemsContent);  
        }
        else
        {
            Debug.Log("Not delivered to customer");
            gameObject.tag = initialTag;
            resetPosition();
        }
        for (int i = 0; i < Movmentchecking.Length; i++)
        {
            Movmentchecking[i].check = true;
        }
        plateDragged = false;
    }

    private void resetPosition()
    {
        transform.position = initialPosition;
    }

    private void followInputPosition()
    {
        // The mouse position is converted at its own z, then depth is fixed at -0.5.
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f);
        transform.position = _Pos;
    }
}
