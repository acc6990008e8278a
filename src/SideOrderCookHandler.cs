/*
 * Controls one side order sitting in a placement spot. It stays hidden until cookingTime has
 * passed, then it can be dragged to a customer. Update times from Start against
 * SideOrderHandler.cookingTime, handles press, drag and release once cooked, and after a drop
 * polls the served customer's CustomerController flags. A correct serve lowers the shared count,
 * reopens creation, frees the parent spot and destroys the object. A wrong serve, or a drop with
 * no close customer, sends it back to where Start found it.
 */
using UnityEngine;

public class SideOrderCookHandler : MonoBehaviour
{
    private int sideOrderID = 0;
    private GameObject servedCustomer = null;
    private float currentTimer;
    private bool checkServeStatus = false;
    public bool isSideOrderCooked = false;
    public bool isSideOrderDragged = false;
    private Vector3 initialPosition;
    public Movmentchecking[] Movmentchecking;
    RaycastHit hitInfo;
    Ray emptyRay = new Ray();
    Ray ray;
    Vector3 _Pos;
    void Start()
    {
        sideOrderID = 0;
        servedCustomer = null;
        currentTimer = 0;
        checkServeStatus = false;
        isSideOrderCooked = false;
        isSideOrderDragged = false;
        // Captured once. resetPosition returns the item here after a missed drop or a wrong serve.
        initialPosition = transform.position;
    }
    void Update()
    {
        Movmentchecking = FindObjectsOfType<Movmentchecking>();
        currentTimer += Time.deltaTime;
        // Example: with cookingTime 5.6, the renderer turns on at the first frame where the summed
        // deltaTime reaches 5.6 s. After that, isSideOrderCooked skips this test.
        if (!isSideOrderCooked && currentTimer >= SideOrderHandler.cookingTime)
        {
            isSideOrderCooked = true;
            transform.GetComponent<Renderer>().enabled = true;
        }
        if (isSideOrderCooked)
        {
            checkPlayerTouch();
        }
        // The verdict comes from the customer's flags, not from receiveSideOrder, so this waits
        // each frame until one of them is set. Each flag is cleared after reading so it is not
        // acted on twice.
        if (checkServeStatus && servedCustomer != null)
        {
            if (servedCustomer.GetComponent<CustomerController>().wasSideOrderCorrect)
            {
                checkServeStatus = false;
                // sideOrderID stays 0. This undoes the CurrentCount++ made in
                // SideOrderHandler.placeSideOrder and lets it create again.
                MainGameController.sideOrderInfo[sideOrderID].CurrentCount--;
                MainGameController.sideOrderInfo[sideOrderID].CanCreate = true;
                servedCustomer.GetComponent<CustomerController>().wasSideOrderCorrect = false;
                servedCustomer = null;
                // The parent spot is marked free before Destroy, so it can be reused. The object
                // itself goes at the end of the frame.
                gameObject.GetComponentInParent<SideOrderPlacementHandler>().isSideOrderSpotEmpty = true;
                Destroy(gameObject);
            }
            else if (servedCustomer.GetComponent<CustomerController>().wasSideOrderInCorrect)
            {
                checkServeStatus = false;
                servedCustomer.GetComponent<CustomerController>().wasSideOrderInCorrect = false;
                servedCustomer = null;
                resetPosition();
            }
        }
    }
    private void checkPlayerTouch()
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
            GameObject objectHit = hitInfo.transform.gameObject;
            // Side orders share a tag, so the name match ties the hit to this object alone.
            if (objectHit.tag == "sideOrder" && objectHit.name == gameObject.name)
            {
                isSideOrderDragged = true;
                Debug.Log("sideOrderDragged: " + isSideOrderDragged);
            }
        }
        // While the button is held, the item follows the pointer. All other Movmentchecking flags
        // are cleared so only this one can move.
        if (Input.GetMouseButton(0) && isSideOrderDragged && gameObject.GetComponent<Movmentchecking>().check)
        {
            followInputPosition();
            foreach (Movmentchecking movemntChecker in Movmentchecking)
            {
                movemntChecker.check = false;
            }
            gameObject.GetComponent<Movmentchecking>().check = true;
        }
        // With no touches on a mouse device this is true every frame the mouse is not held, so
        // release handling relies on isSideOrderDragged to run once.
        if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0) && Input.touches.Length < 1)
        {
            if (isSideOrderDragged)
            {
                checkCorrectOrderPlacement();
            }
        }
    }
    private void checkCorrectOrderPlacement()
    {
        GameObject[] customers = GameObject.FindGameObjectsWithTag("customer");
        if (customers.Length < 1)
        {
            Debug.Log("No customer");
            resetPosition();
            isSideOrderDragged = false;
            foreach (Movmentchecking movemntChecker in Movmentchecking)
            {
                movemntChecker.check = true;
            }
            return;
        }
        bool isCustomerClose = false;
        GameObject targetCustomer = null;
        // Every customer is scanned, and the last one flagged close becomes the target.
        for (int i = 0; i < customers.Length; i++)
        {
            if (customers[i].GetComponent<CustomerController>().isCloseEnoughToSideOrderDelivery)
            {
                targetCustomer = customers[i];
                isCustomerClose = true;
            }
        }
        if (isCustomerClose)
        {
            Debug.Log("Side Order delivered to customer");
            servedCustomer = targetCustomer;
            checkServeStatus = true;
            // The item stays where it was dropped until Update reads the customer's verdict.
            targetCustomer.GetComponent<CustomerController>().receiveSideOrder();
        }
        else
        {
            Debug.Log("Side Order not delivered to customer");
            resetPosition();
        }
        // Whatever the outcome, the drag ends and every check flag is restored, so other items can
        // be picked up again.
        isSideOrderDragged = false;
        foreach (Movmentchecking movemntChecker in Movmentchecking)
        {
            movemntChecker.check = true;
        }
    }
    private void resetPosition()
    {
        transform.position = initialPosition;
    }
    private void followInputPosition()
    {
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f);
        transform.position = _Pos;
    }
}
