/*
 * Spawns a draggable dressing when the player presses on this holder. managePlayerTouch casts a
 * ray from a new touch or click. A hit on an "ingredient"-tagged object with this object's name,
 * while its Movmentchecking check is set, calls placeDressing, which clones a prefab as a child
 * and enables its DressingMover_4.
 */
using UnityEngine;

public class DressingIngredientsHandler_4 : MonoBehaviour
{
    public GameObject[] ingredientsArray;
    public int factoryID;

    RaycastHit hitInfo;
    Ray ray;
    void Update()
    {
        managePlayerTouch();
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
            return;
        }

        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject objectHit = hitInfo.transform.gameObject;
            if (objectHit.tag == "ingredient")
            {
                if (objectHit.name == this.gameObject.name && this.gameObject.GetComponent<Movmentchecking>().check)
                {
                    placeDressing();
                }
            }

        }
    }

    void placeDressing()
    {
        // For factoryID 3 the holder itself is hidden; DressingMover_4 turns its parent's renderer
        // back on when the dressing is released.
        if (factoryID == 3)
        {
            transform.GetComponent<Renderer>().enabled = false;
        }

        Vector3 pos = transform.position;
        int idToLoad = factoryID - 1;

        GameObject dressing = Instantiate(ingredientsArray[idToLoad], pos, Quaternion.Euler(90, 180, 0));
        dressing.transform.parent = transform;
        // DressingMover_4 reads its dressingID from the digits of this name, so factoryID 2 spawns
        // element 1 named "2".
        dressing.name = factoryID.ToString();

        // The new clone is the last child, so this removes an older dressing and keeps one per
        // holder.
        if (dressing.transform.parent.childCount > 1)
        {
            Destroy(dressing.transform.parent.GetChild(0).gameObject);
        }

        dressing.GetComponent<DressingMover_4>().enabled = true;
    }
}
