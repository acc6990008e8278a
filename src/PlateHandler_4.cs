/*
 * Lets the player drag a serving plate and drop it on a customer, on the trash bin, or anywhere
 * else, in which case it returns to its start point. A press on the plate starts the drag. While
 * the drag lasts, every other Movmentchecking object has its check flag cleared so nothing else
 * can be dragged. A release calls placeServingPlate, which sets the flags back. A delivery only
 * sets servedCustomer; later Update calls watch that customer's correct and incorrect flags. A
 * correct order removes the dish, lowers the shared ingredient count and hides the plate; an
 * incorrect one only sends the plate back.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlateHandler_4 : MonoBehaviour
{
    /// <summary>
    /// True from a delivery until the customer's verdict flag is seen in Update.
    /// </summary>
    private bool checkServeStatus;
    private bool plateDragged;
    /// <summary>
    /// The tag at Start; the plate is retagged "servingPlate" while dragged and restored when
    /// dropped.
    /// </summary>
    private string initialTag;
    private Vector3 initialPosition;
    private GameObject servedCustomer;
    private GameObject trashbin;
    private GameObject tutorialManager;
    /// <summary>
    /// Refilled every frame from the whole scene so that drag locking covers objects created later.
    /// </summary>
    public Movmentchecking[] Movmentchecking;
    /// <summary>
    /// Item ids added by MainIngredientsHandler_4 when it spawns onto this plate.
    /// </summary>
    public List<int> deliveryItemsContent = new List<int>();
    private RaycastHit hitInfo;
    private Ray ray;
    Vector3 _Pos;
    Ray emptyRay = new Ray();

    // Start is called before the first frame update
    void Start()
    {
        servedCustomer = null;
        checkServeStatus = false;
        initialTag = this.gameObject.tag;

        plateDragged = false;
        initialPosition = transform.position;
        trashbin = GameObject.FindGameObjectWithTag("trashbin");
        tutorialManager = GameObject.FindGameObjectWithTag("tutorialManager");
    }

    // Update is called once per frame
    void Update()
    {

        Movmentchecking = FindObjectsOfType<Movmentchecking>();
        managePlayerTouch();

        //customer is correctly served, delete main ingredient; reset plate position
        if (checkServeStatus && servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasMainOrderCorrect)
        {
            checkServeStatus = false;
            servedCustomer.GetComponent<CustomerController>().wasMainOrderCorrect = false;
            deliveryItemsContent.Clear();

            // The dish is taken to be the plate's first child, so this assumes the plate holds
            // one.
            GameObject ingredient = this.transform.GetChild(0).gameObject;
            string ingredientID = ingredient.name;
            Debug.Log("ingredientID: " + ingredientID);
            // The count to release is chosen by letters in the child's name: "M" releases the
            // count at index 0, otherwise "A" releases the count at index 1.
            if (ingredientID.Contains("M"))
            {
                MainGameController.mainIngredientsInfo[0].CurrentCount -= 1;
                MainGameController.mainIngredientsInfo[0].CanCreate = true;
            }
            else if (ingredientID.Contains("A"))
            {
                MainGameController.mainIngredientsInfo[1].CurrentCount -= 1;
                MainGameController.mainIngredientsInfo[1].CanCreate = true;
            }
            Destroy(ingredient);
            servedCustomer = null;
            resetPosition();
           
            this.transform.gameObject.SetActive(false);
        }

        // A wrong order keeps the dish and its list on the plate, so the same plate can be offered
        // again.
        if (checkServeStatus && servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasMainOrderInCorrect)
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
            ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
        else if (Input.GetMouseButtonDown(0))
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        else
            ray = emptyRay;

        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject objectHit = hitInfo.transform.gameObject;
            // Only this plate, matched by name, starts dragging; other plates ignore the hit.
            if (objectHit.tag.Contains("servingPlate") && objectHit.name == gameObject.name)
            {
                this.gameObject.tag = "servingPlate";
                plateDragged = true;
            }
        }
        // Dragging needs this plate's own check flag. The flag is cleared on every other
        // Movmentchecking object, so only this plate can move until the drop.
        if (Input.GetMouseButton(0) && plateDragged && this.gameObject.GetComponent<Movmentchecking>().check)
        {
            followInputPosition();
            foreach (var script in Movmentchecking)
            {
                script.check = false;
            }
            this.gameObject.GetComponent<Movmentchecking>().check = true;

        }

        // Having no touches while the mouse is not held counts as a release as well, so on
        // desktop the drag lasts while the mouse is held.
        if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0) && Input.touches.Length < 1)
        {
            if (plateDragged)
            {
                placeServingPlate();
            }
        }
    }

    private void placeServingPlate()
    {
        //get all the customers in screen
        GameObject[] customersInScreen = GameObject.FindGameObjectsWithTag("customer");

        //check if the serving plate is near the trashbin so we can discard it
        if (!tutorialManager.GetComponent<TutorialControllerCook>().isTutorialActive)
        {

            // A drop within 1 unit of the bin counts as a discard attempt; a distance of exactly 0
            // does not count.
            float distance = Vector3.Distance(trashbin.transform.position, this.transform.position);
            if (distance > 0 && distance <= 1f)
            {
                GameObject ingredient = this.transform.GetChild(0).gameObject;
                string ingredientID = ingredient.name;
                Debug.Log("ingredientID: " + ingredientID);
                // Only a child whose name contains "D" along with "M" or "A" is thrown away.
                // Anything else dropped near the bin just returns to its start point.
                if (ingredientID.Contains("D"))
                {
                    if (ingredientID.Contains("M") || ingredientID.Contains("A"))
                    {
                        deliveryItemsContent.Clear();
                        if (ingredientID.Contains("M"))
                        {
                            MainGameController.mainIngredientsInfo[0].CurrentCount -= 1;
                            MainGameController.mainIngredientsInfo[0].CanCreate = true;
                        }
                        else
                        {
                            MainGameController.mainIngredientsInfo[1].CurrentCount -= 1;
                            MainGameController.mainIngredientsInfo[1].CanCreate = true;
                        }
                        AudioController.Instance.PlayEffect(trashbin.GetComponent<TrashBinController>().deleteSfx);
                        Destroy(ingredient);
                        resetPosition();
                        // The plate is hidden after emptying, which frees it for
                        // MainIngredientsHandler_4's search for inactive plates.
                        this.transform.gameObject.SetActive(false);
                        this.gameObject.tag = initialTag;
                        plateDragged = false;
                        foreach (var script in Movmentchecking)
                        {
                            script.check = true;
                        }
                        Debug.Log("Product thrown in bin.");
                        return;
                    }
                }

                resetPosition();
                this.gameObject.tag = initialTag;
                plateDragged = false;
                foreach (var script in Movmentchecking)
                {
                    script.check = true;
                }
                return;
            }
        }

        //if there is no customer in the scene, reset the position of serving plate to its origin
        if (customersInScreen.Length < 1)
        {
            Debug.Log("No customer");
            resetPosition();
            gameObject.tag = initialTag;
            plateDragged = false;
            foreach (var script in Movmentchecking)
            {
                script.check = true;
            }
            return;
        }

        //find the customer that is near enough for delivery
        bool deliveredProduct = false;
        GameObject currentCustomer = null;
        // No break, so if several customers are close enough, the last one in the array gets the
        // plate.
        for (int i = 0; i < customersInScreen.Length; i++)
        {
            if (customersInScreen[i].GetComponent<CustomerController>().isCloseEnoughToDelivery)
            {
                currentCustomer = customersInScreen[i];
                deliveredProduct = true;
            }
        }

        if (deliveredProduct)
        {
            Debug.Log("Delivered to customer");

            // On delivery the plate is not moved back; it stays where it was dropped until Update
            // sees the verdict.
            this.gameObject.tag = initialTag;

            servedCustomer = currentCustomer;
            checkServeStatus = true;
            //sent-receive food items: the plate's own list, not a copy; it is cleared once the order
            // is judged correct.
            currentCustomer.GetComponent<CustomerController>().receiveOrder(deliveryItemsContent);
        }
        else
        {
            Debug.Log("Not delivered to customer");
            this.gameObject.tag = initialTag;
            resetPosition();
        }


        // Runs for both a delivery and a miss, so the drag lock is always released at the end.
        foreach (var script in Movmentchecking)
        {
            script.check = true;
        }
        plateDragged = false;

    }




    private void resetPosition()
    {
        transform.position = initialPosition;
    }

    void followInputPosition()
    {
        // Uses the mouse position even for touch input, relying on Unity's simulation of the mouse
        // from touches.
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Keeps the screen's x and y but pins depth at -0.5, whatever the camera distance.
        _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f);
        transform.position = _Pos;
    }
}
