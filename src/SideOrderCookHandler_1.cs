/*
 * A spawned side order stays hidden until the shared SideOrderHandler_1.cookingTime has passed
 * since its Start; after that it can be dragged onto a customer. Delivery is resolved on later
 * frames through the customer's side-order flags. A correct result releases entry 0 of
 * sideOrderInfo, frees the parent spot and destroys the object, and a wrong result sends it back
 * to its start point. Dragging uses the same pick, follow and drop steps and the same
 * Movmentchecking lock as the plates.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class SideOrderCookHandler_1 : MonoBehaviour {

	/// <summary>
	/// Set to 0 in Start and never changed here, so entry 0 of sideOrderInfo is the one released.
	/// </summary>
	private int sideOrderID;

	 /// <summary>
	 /// Seconds since Start, compared each frame with the shared cookingTime.
	 /// </summary>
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

    private void Start () {
		sideOrderID = 0;
		servedCustomer = null;
        currentTimer = 0f;
        checkServeStatus = false;
		isSideOrderCooked = false;
        isSideOrderDragged = false;
        initialPosition = transform.position;
    }
	
	private void Update () {
        Movmentchecking = FindObjectsOfType<Movmentchecking>();
        // The renderer, hidden at spawn, is switched on once cooking time has passed. For example,
        // with the upgrade that happens 2.1 seconds after Start.
        currentTimer += Time.deltaTime;

		if (isSideOrderCooked == false && currentTimer >= SideOrderHandler_1.cookingTime) {
			isSideOrderCooked = true;
			transform.GetComponent<Renderer> ().enabled = true;
		}

		// Only a cooked side order reacts to presses.
		if (isSideOrderCooked) {
			checkPlayerTouch ();
		}

		if (checkServeStatus && servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasSideOrderCorrect) {
			
			checkServeStatus = false;
			MainGameController.sideOrderInfo [sideOrderID].CurrentCount--;
			MainGameController.sideOrderInfo [sideOrderID].CanCreate = true;
			servedCustomer.GetComponent<CustomerController> ().wasSideOrderCorrect = false;
			servedCustomer = null;
			// Frees the parent spot so the station can spawn into it again.
			this.gameObject.GetComponentInParent<SideOrderPlacementHandler_1>().isSideOrderSpotEmpty = true;
			Destroy (this.gameObject);
		}

		if (checkServeStatus && servedCustomer != null && servedCustomer.GetComponent<CustomerController>().wasSideOrderInCorrect) {

			checkServeStatus = false;

			servedCustomer.GetComponent<CustomerController> ().wasSideOrderInCorrect = false;

			servedCustomer = null;

			resetPosition ();
		}
    }

    private void checkPlayerTouch()
    {
        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began) {
            ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
        } else if (Input.GetMouseButtonDown(0)) {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        } else {
            ray = emptyRay;
        }


        if (Physics.Raycast(ray, out hitInfo)) {
            GameObject objectHit = hitInfo.transform.gameObject;
			// The tag must match exactly, and the name must be this object's own name, which the
			// station sets to its placement index.
			if (objectHit.tag == "sideOrder" && objectHit.name == this.gameObject.name) {
                isSideOrderDragged = true;
				Debug.Log ("sideOrderDragged: " + isSideOrderDragged);
            }
        }

        // As with the plates, following clears every lock and then restores only this object's
        // own.
        if (Input.GetMouseButton(0) && isSideOrderDragged==true && this.gameObject.GetComponent<Movmentchecking>().check==true)
        {
            followInputPosition();
            foreach (var movmentchecking in Movmentchecking)
            {
                movmentchecking.check = false;                
            }
            this.gameObject.GetComponent<Movmentchecking>().check = true;
        }

        // && binds tighter than ||, so this is button up, or no button held and no touch.
        // isSideOrderDragged keeps idle frames from acting.
        if (Input.GetMouseButtonUp(0)|| !Input.GetMouseButton(0) && Input.touches.Length < 1){
            if(isSideOrderDragged)
			checkCorrectOrderPlacement();
        }
    }

    private void checkCorrectOrderPlacement()
    {
		GameObject[] customers = GameObject.FindGameObjectsWithTag ("customer");
		// With no customers at all, the side order goes home and the drag ends early.
		if (customers.Length < 1) {
			Debug.Log ("No customer");
			resetPosition ();
			isSideOrderDragged = false;

			foreach (var movmentchecking in Movmentchecking) {
				movmentchecking.check = true;
			}
			return;
		}
			
		bool isCustomerClose=false;
		GameObject targetCustomer = null;

		// If several customers are close enough, the last one in the array is served.
		for(int i=0; i<customers.Length; i++){
			if (customers[i].GetComponent<CustomerController>().isCloseEnoughToSideOrderDelivery) {
				targetCustomer = customers[i];
				isCustomerClose = true;
			}			
		}
			
		if(isCustomerClose){
			Debug.Log ("Side Order delivered to customer");
			
			servedCustomer = targetCustomer;
			checkServeStatus = true;
			// The side order stays where it was dropped; Update resolves it once the customer sets
			// a flag.
			targetCustomer.GetComponent<CustomerController> ().receiveSideOrder();

		} else {
			Debug.Log ("Side Order not delivered to customer");
			resetPosition ();
		}

		isSideOrderDragged = false;

		foreach (var movmentchecking in Movmentchecking) {
			movmentchecking.check = true;
		}
    }

    private void resetPosition(){
		transform.position = initialPosition;	
	}

    private void followInputPosition()
    {
        
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f);
        transform.position = _Pos;
        
    }
}
