/*
 * Handles one side order in a placement spot, from cooking to serving. It counts time from Start
 * and becomes visible and cooked once SideOrderHandler_0.cookingTime has passed. After that it can
 * be dragged under the shared Movmentchecking lock. On release it is handed to a customer flagged
 * as close enough, and in later frames it waits for that customer's verdict. A correct serve frees
 * its slot in MainGameController.sideOrderInfo and its spot, then destroys it. An incorrect serve
 * returns it to its spot.
 */
using UnityEngine;
using UnityEngine.UI;

public class SideOrderCookHandler_0 : MonoBehaviour
{
    private int sideOrderID;
    private float currentTimer;
    private bool checkServeStatus;
    public bool isSideOrderCooked;
    public bool isSideOrderDragged;
    private Vector3 initialPosition;
    private GameObject servedCustomer;
    public Movmentchecking[] Movmentchecking;
    private RaycastHit hitInfo;
    private Ray ray;
    private Vector3 _Pos;
    private Ray emptyRay = new Ray();

    void Start()
    {
        sideOrderID = 0;
        servedCustomer = null;
        currentTimer = 0f;
        checkServeStatus = false;
        isSideOrderCooked = false;
        isSideOrderDragged = false;
        // The spawner sets localPosition to zero before Start runs, so this is the spot's
        // position.
        initialPosition = transform.position; // initial dish position
    }

    void Update()
    {
        Movmentchecking = FindObjectsOfType<Movmentchecking>();
        currentTimer += Time.deltaTime;

        // cookingTime is read from the static each frame. With the upgrade it is 5.6 s, so the
        // order shows at about 5.6 s instead of 8 s.
        if (!isSideOrderCooked && currentTimer >= SideOrderHandler_0.cookingTime)
        {
            isSideOrderCooked = true;
            transform.GetComponent<Renderer>().enabled = true;
        }

        if (isSideOrderCooked)
        {
            checkPlayerTouch();
        }

        // The verdict flag is cleared on the customer after being read so it cannot be consumed
        // twice. sideOrderInfo index 0 matches the ID used when the order was spawned.
        if (checkServeStatus && servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasSideOrderCorrect)
        {
            checkServeStatus = false;
            MainGameController.sideOrderInfo[sideOrderID].CurrentCount--;
            MainGameController.sideOrderInfo[sideOrderID].CanCreate = true;
            servedCustomer.GetComponent<CustomerController>().wasSideOrderCorrect = false;
            servedCustomer = null;
            gameObject.GetComponentInParent<SideOrderPlacementHandler_0>().isSideOrderSpotEmpty = true;
            Destroy(gameObject);
        }

        // A wrong serve keeps the object and slot count, and only snaps it back so it can be
        // dragged again.
        if (checkServeStatus && servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasSideOrderInCorrect)
        {
            checkServeStatus = false;
            servedCustomer.GetComponent<CustomerController>().wasSideOrderInCorrect = false;
            servedCustomer = null;
            resetPosition();
        }
    }

    private void checkPlayerTouch()
    {
        // TouchDetection (multiple & single)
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
            // Without a new press, a default Ray is cast instead of the last press's ray. Once
            // set, isSideOrderDragged stays true until release.
            ray = emptyRay;
        }

        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject hitObject = hitInfo.transform.gameObject;
            if (hitObject.tag == "sideOrder" && hitObject.name == this.gameObject.name)
            {
                isSideOrderDragged = true;
                Debug.Log("sideOrderDragged: " + isSideOrderDragged);
            }
        }

        // Mouse Left Button drag
        if (Input.GetMouseButton(0) && isSideOrderDragged && gameObject.GetComponent<Movmentchecking>().check)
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
            if (isSideOrderDragged)
            {
                checkCorrectOrderPlacement();
            }
        }
    }
    
    private void checkCorrectOrderPlacement()
    {
        // checking all customers placed, and availablity and serving of sideorder to nearest customer
        GameObject[] customers = GameObject.FindGameObjectsWithTag("customer");
        if (customers.Length < 1)
        {
            Debug.Log("No customer");
            resetPosition();
            isSideOrderDragged = false;
            // dave once check of gameObject movment
            foreach (var movment in Movmentchecking)
            {
                movment.check = true;
            }
            return;
        }

        bool isDelivered = false;
        GameObject deliveredCustomer = null;
        // Every customer is scanned, so the last one in array order that is close enough receives
        // the order.
        for (int customerIndex = 0; customerIndex < customers.Length; customerIndex++)
        {
            if (customers[customerIndex].GetComponent<CustomerController>().isCloseEnoughToSideOrderDelivery)
            {
                deliveredCustomer = customers[customerIndex];
                isDelivered = true;
            }
        }

        if (isDelivered)
        {
            Debug.Log("Side Order delivered to customer");
            // The position is not reset here. The order stays where it was dropped until Update
            // sees the customer's verdict.
            servedCustomer = deliveredCustomer;
            checkServeStatus = true;
            deliveredCustomer.GetComponent<CustomerController>().receiveSideOrder();
        }
        else
        {
            Debug.Log("Side Order not delivered to customer");
            resetPosition();
        }

        // dave once check of gameObject movment
        foreach (var movment in Movmentchecking)
        {
            movment.check = true;
        }
        isSideOrderDragged = false;
    }

    private void resetPosition()
    {
        transform.position = initialPosition; // initial dish position
    }

    private void followInputPosition()
    {
        // This code for Mouse dragging
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f);
        transform.position = _Pos;
    }
}
