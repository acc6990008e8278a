/*
 * Swaps an oven's material between open and closed as serving plates come near, go in and are
 * taken out, and does nothing while lockedOven is active. Each frame it rescans plates tagged
 * servingPlate and remembers the first one within 0.75 units as placedPlate. It then reads that
 * plate's PlateHandler_3 flags to choose the material.
 */
using UnityEngine;

public class CookingWareImageHandler_3 : MonoBehaviour
{
    public Material openOven;
    public GameObject lockedOven;
    private Material closeOven;
    private GameObject[] plates;
    private GameObject placedPlate;
    private float plateDistance;
    private bool placedInsideOven;

    void Start()
    {
        placedInsideOven = false;
        // The material present at start counts as the closed look. It is restored when no plate is
        // near or when the meal has been taken out.
        closeOven = GetComponent<Renderer>().material;
    }
    void Update()
    {
        if (!lockedOven.activeInHierarchy)
        {
            plates = GameObject.FindGameObjectsWithTag("servingPlate");
            if (plates != null && plates.Length > 0)
            {
                checkDistanceToDelivery();
            }
            // A near plate whose meal is not yet out counts as inside and closes the door. This
            // overrides the open material set by the distance scan in the same frame.
            if (placedPlate != null && !placedPlate.GetComponent<PlateHandler_3>().isMealOutOfOven)
            {
                placedInsideOven = true;
                GetComponent<Renderer>().material = closeOven;
            }
            // Dragging the placed plate reopens the door.
            if (placedPlate != null && placedInsideOven && placedPlate.GetComponent<PlateHandler_3>().plateDragged)
            {
                GetComponent<Renderer>().material = openOven;
            }
            // Once the meal is out, the plate is forgotten, so the next scan can pick a new one.
            if (placedPlate != null && placedInsideOven && placedPlate.GetComponent<PlateHandler_3>().isMealOutOfOven)
            {
                placedPlate = null;
                placedInsideOven = false;
                GetComponent<Renderer>().material = closeOven;
            }
        }
    }
    private void checkDistanceToDelivery()
    {
        // The first plate within reach opens the oven; with none, it closes.
        for (int i = 0; i < plates.Length; i++)
        {
            plateDistance = Vector3.Distance(transform.position, plates[i].transform.position);
            if (plateDistance < 0.75f)
            {
                placedPlate = plates[i];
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
