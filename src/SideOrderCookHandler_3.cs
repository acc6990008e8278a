/*
 * Controls one side order placed on a spot: it counts up its cooking time, then lets the player
 * drag it to a customer. The renderer is shown and dragging is allowed only after
 * SideOrderHandler_3.cookingTime has passed. A drop near a customer calls receiveSideOrder, and
 * Update then polls that customer's correct and incorrect flags. A correct serve frees the side
 * order count and the spot, then destroys this object. A wrong serve or a missed drop sends the
 * object back to where it started.
 */
using UnityEngine;

public class SideOrderCookHandler_3 : MonoBehaviour
{
    /// <summary>
    /// Fixed at 0 in Start, so every serve from this class updates entry 0 of sideOrderInfo.
    /// </summary>
    private int sideOrderID;
    private float currentTimer;

    private bool checkServeStatus;
    public bool isSideOrderCooked;
    public bool isSideOrderDragged;

    private Vector3 initialPosition;
    private GameObject servedCustomer;

    public Movmentchecking[] Movmentchecking;
    private Ray emptyRay = new Ray();

    private Vector3 _Pos;
    private RaycastHit hitInfo;
    private Ray ray;
    // Use this for initialization
    void Start()
    {
        sideOrderID = 0;
        servedCustomer = null;
        currentTimer = 0f;
        checkServeStatus = false;
        isSideOrderCooked = false;
        isSideOrderDragged = false;
        initialPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        Movmentchecking = FindObjectsOfType<Movmentchecking>();
        // The timer starts with this object and keeps running after cooking completes. Only the
        // first crossing of cookingTime matters.
        currentTimer += Time.deltaTime;

        // For example, with a cookingTime of 6 the side order becomes visible and draggable on the
        // first frame where at least 6 seconds have built up.
        if (!isSideOrderCooked && currentTimer >= SideOrderHandler_3.cookingTime)
        {
            isSideOrderCooked = true;
            transform.GetComponent<Renderer>().enabled = true;
        }

        if (isSideOrderCooked)
        {
            checkPlayerTouch();
        }

        if (checkServeStatus && servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasSideOrderCorrect)
        {
            checkServeStatus = false;
            MainGameController.sideOrderInfo[sideOrderID].CurrentCount -= 1;
            MainGameController.sideOrderInfo[sideOrderID].CanCreate = true;
            servedCustomer.GetComponent<CustomerController>().wasSideOrderCorrect = false;
            servedCustomer = null;
            // Marks the parent spot free, so SideOrderHandler_3 can place a new side order there
            // before this object is destroyed.
            gameObject.GetComponentInParent<SideOrderPlacementHandler_3>().isSideOrderSpotEmpty = true;
            Destroy(gameObject);
        }

        // A wrong side order is not consumed. It returns to its spot and can be dragged again.
        if (checkServeStatus && servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasSideOrderInCorrect)
        {
            checkServeStatus = false;
            servedCustomer.GetComponent<CustomerController>().wasSideOrderInCorrect = false;
            servedCustomer = null;
            resetPosition();
        }
    }

    void checkPlayerTouch()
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
            GameObject pickedItem = hitInfo.transform.gameObject;

            // The name is the spot index assigned when the side order was created, for example
            // "0". The pick therefore matches whichever side order shares that name.
            if (pickedItem.tag == "sideOrder" && pickedItem.name == gameObject.name)
            {
                isSideOrderDragged = true;
                Debug.Log("sideOrderDragged: " + isSideOrderDragged);
            }
        }

        // Same lock as the plates: while this object drags, every other object's check is cleared
        // and only its own stays set.
        if (Input.GetMouseButton(0) && isSideOrderDragged && gameObject.GetComponent<Movmentchecking>().check == true)
        {
            followInputPosition();
            foreach (var item in Movmentchecking)
            {
                item.check = false;
            }
            gameObject.GetComponent<Movmentchecking>().check = true;
        }

        // The && binds tighter than ||, so the drop check runs on the mouse-up frame or on any
        // frame with no button held and no touch.
        if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0) && Input.touches.Length < 1)
        {
            if (isSideOrderDragged)
            {
                checkCorrectOrderPlacement();
            }

        }
    }
    void checkCorrectOrderPlacement()
    {
        GameObject[] customers = GameObject.FindGameObjectsWithTag("customer");

        if (customers.Length < 1)
        {
            Debug.Log("No customer");
            resetPosition();
            isSideOrderDragged = false;
            foreach (var item in Movmentchecking)
            {
                item.check = true;
            }
            return;
        }

        bool isServedCheck = false;
        GameObject targetCustomer = null;
        // When several customers are close enough, the last one in the array receives the side
        // order.
        for (int i = 0; i < customers.Length; i++)
        {
            if (customers[i].GetComponent<CustomerController>().isCloseEnoughToSideOrderDelivery)
            {
                targetCustomer = customers[i];
                isServedCheck = true;
            }
        }

        // The side order stays where it was dropped until Update sees the customer's verdict.
        if (isServedCheck)
        {
            Debug.Log("Side Order delivered to customer");
            servedCustomer = targetCustomer;
            checkServeStatus = true;
            targetCustomer.GetComponent<CustomerController>().receiveSideOrder();
        }
        else
        {
            Debug.Log("Side Order not delivered to customer");
            resetPosition();
        }
        // Every drop that reaches this point ends the drag and releases the lock for all draggable
        // objects.
        isSideOrderDragged = false;
        foreach (var item in Movmentchecking)
        {
            item.check = true;
        }
    }
    void resetPosition()
    {
        transform.position = initialPosition;
    }

    void followInputPosition()
    {
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f);
        transform.position = _Pos;
    }
}
