using UnityEngine;

/// <summary>
/// Station that spawns a draggable dressing when its own object is tapped; the tapped object must
/// carry the "ingredient" tag and share this object's name.
/// </summary>
public class DressingIngredientsHandler : MonoBehaviour
{
    public GameObject[] ingredientsArray;
    public int factoryID;

    RaycastHit hitInfo;
    Ray ray;

    void Start()
    {
    }

    private void Update()
    {
        managePlayerTouch();
    }

    void managePlayerTouch()
    {
        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began)
        {
            Vector3 wp = Input.touches[0].position;
            ray = Camera.main.ScreenPointToRay(wp);
        }
        else if (Input.GetMouseButtonDown(0))
        {
            Vector3 mp = Input.mousePosition;
            ray = Camera.main.ScreenPointToRay(mp);
        }
        else
        {
            return;
        }

        if (Physics.Raycast(ray, out hitInfo))
        {
            GameObject OBJ = hitInfo.transform.gameObject;

            if (OBJ.tag == "ingredient" && OBJ.name == gameObject.name)
            {
                placeDressing();
            }
        }
    }

    void placeDressing()
    {
        // For factoryID 3 the station hides its own renderer while the dressing is out;
        // DressingMover re-enables the parent renderer when it is dropped.
        if (factoryID == 3)
        {
            transform.GetComponent<Renderer>().enabled = false;
        }

        Vector3 spawnPosition = transform.localPosition;
        // factoryID is 1-based, so factoryID 1 uses ingredientsArray[0]; factoryID 0 or one past
        // the array length throws.
        int dressingID = factoryID - 1;
        GameObject myDressing = Instantiate(ingredientsArray[dressingID], spawnPosition, Quaternion.Euler(90f, 180f, 0f));
        myDressing.transform.parent = transform;
        // DressingMover reads the first run of digits in this name as its dressingID, so the name
        // must stay numeric.
        myDressing.name = factoryID.ToString();
        myDressing.GetComponent<DressingMover>().enabled = true;

        if (factoryID == 3)
        {
            myDressing.transform.localScale = new Vector3(0.2f, 0.01f, 0.125f);
        }
        else
        {
            myDressing.transform.localScale = new Vector3(0.075f, 0.075f, 0.125f);
        }
    }

}
