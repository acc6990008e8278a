/*
 * Spawns a dressing from ingredientsArray, chosen by factoryID, when the player taps or clicks
 * this dispenser. A tap counts only if the raycast hits an object tagged ingredient with this
 * object's exact name, and this object's Movmentchecking.check is true.
 */
using UnityEngine;

public class DressingIngredientsHandler : MonoBehaviour
{
    public GameObject[] ingredientsArray;

    RaycastHit hitInfo;
    Ray ray;
    public int factoryID;
    void Start()
    {

    }
    void Update()
    {
        managePlayerTouch();
    }
    private void managePlayerTouch()
    {
        // Only the first frame of a touch or mouse press casts a ray; held or idle input returns
        // early.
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
            return;
        }
        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject objectHit = hitInfo.transform.gameObject;
            if (objectHit.tag == "ingredient" && objectHit.name == gameObject.name && gameObject.GetComponent<Movmentchecking>().check == true)
            {
                placeDressing();
            }
        }
    }
    private void placeDressing()
    {
        if (factoryID == 3)
        {
            // For factoryID 3, the dispenser's own renderer is hidden when a dressing is spawned.
            transform.GetComponent<Renderer>().enabled = false;
        }
        Vector3 dressingPosition = transform.position;
        // factoryID is 1-based, so 1 selects ingredientsArray[0]. A value of 0, or one above the
        // array length, throws.
        int index = factoryID - 1;
        GameObject dressingInstance = Instantiate(ingredientsArray[index], dressingPosition, Quaternion.Euler(90, 180, 0));
        dressingInstance.transform.parent = transform;
        dressingInstance.name = factoryID.ToString();
        // The new dressing joins as the last child. If the dispenser already had a child, child 0
        // is destroyed; with two children, that is the earlier one.
        if (dressingInstance.transform.parent.childCount > 1)
        {
            Destroy(dressingInstance.transform.parent.GetChild(0).gameObject);
        }
        dressingInstance.GetComponent<DressingMover>().enabled = true;

        if (factoryID == 3)
        {
            dressingInstance.transform.localScale = new Vector3(0.2f, 0.01f, 0.125f);
        }
        else
        {
            dressingInstance.transform.localScale = new Vector3(0.075f, 0.075f, 0.125f);
        }
    }
}
