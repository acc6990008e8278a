/*
 * Switches this oven's material between an open and a closed look, based on serving plates near it
 * and the state their PlateHandler_1 reports. Each frame, while lockedOven is inactive, every
 * plate tagged "servingPlate" is measured against the oven. The first one in range is kept in
 * placedPlate. Three checks on that plate's isMealOutOfOven and plateDragged flags then decide the
 * final material for the frame.
 */
using UnityEngine;

public class CookingWareImageHandler_1 : MonoBehaviour
{
    public Material openOven;
    public GameObject lockedOven;

    /// <summary>
    /// Becomes true once the kept plate reports its meal is not out of the oven. It is cleared
    /// together with placedPlate when the meal comes out.
    /// </summary>
    private bool placedInsideOven;
    private Material closeOven;

    private GameObject[] plates;
    private GameObject placedPlate;
    private float plateDistance;

    void Start()
    {
        placedInsideOven = false;
        // Captured before any material swap, so it is the look restored whenever the oven closes.
        closeOven = GetComponent<Renderer>().material;
    }

    void Update()
    {
        // While lockedOven is active nothing runs, and the material stays as it was last set.
        if (!lockedOven.activeInHierarchy)
        {
            plates = GameObject.FindGameObjectsWithTag("servingPlate");
            if (plates != null && plates.Length > 0)
            {
                checkDistanceToDelivery();
            }

            // These checks run after checkDistanceToDelivery in the same frame, so they override
            // its choice. For example, a plate in range opens the oven, but if its meal is still
            // inside, this check closes it again.
            if (placedPlate != null)
            {
                if (!placedPlate.GetComponent<PlateHandler_1>().isMealOutOfOven)
                {
                    placedInsideOven = true;
                    GetComponent<Renderer>().material = closeOven;
                }
            }

            if (placedPlate != null)
            {
                if (placedInsideOven && placedPlate.GetComponent<PlateHandler_1>().plateDragged)
                {
                    GetComponent<Renderer>().material = openOven;
                }
            }

            if (placedPlate != null)
            {
                if (placedInsideOven && placedPlate.GetComponent<PlateHandler_1>().isMealOutOfOven)
                {
                    placedPlate = null;
                    placedInsideOven = false;
                    GetComponent<Renderer>().material = closeOven;
                }
            }
        }
    }

    /// <summary>
    /// The first plate found within 0.75 units opens the oven and is kept in placedPlate; with
    /// none, the oven closes.
    /// </summary>
    void checkDistanceToDelivery()
    {
        // A plate out of range closes the oven before a later plate in range reopens it. If no
        // plate is in range, placedPlate keeps whatever it held from earlier frames.
        for (int plateIndex = 0; plateIndex < plates.Length; plateIndex++)
        {
            plateDistance = Vector3.Distance(transform.position, plates[plateIndex].transform.position);
            if (plateDistance < 0.75f)
            {
                placedPlate = plates[plateIndex];
                GetComponent<Renderer>().material = openOven;
                break;
            }
            else
            {
                GetComponent<Renderer>().material = closeOven;
            }
        }
    }
}
