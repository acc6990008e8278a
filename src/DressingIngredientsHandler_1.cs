/*
 * On a tap or click that hits this ingredient source, spawns a dressing from ingredientsArray as a
 * child of the source. The source's own renderer is hidden, and DressingMover_1 is enabled on the
 * dressing so it follows the pointer until released.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;

public class DressingIngredientsHandler_1 : MonoBehaviour
{
    public GameObject[] ingredientsArray;
    public int factoryID;

    private RaycastHit hitInfo;
    private Ray ray;

    void Start()
    {

    }

	void Update()
	{
		managePlayerTouch();
	}

	void managePlayerTouch()
	{
		// TouchDetection (multiple & single)
		if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began)
		{
			// Only a first touch in its Began phase, or a mouse press this frame, builds a ray.
			// Every other frame returns early.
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
			GameObject hitObject = hitInfo.transform.gameObject;
			// Objects are matched by name, and the source's Movmentchecking lock must allow input.
			if (hitObject.tag == "ingredient" && hitObject.name == this.gameObject.name && gameObject.GetComponent<Movmentchecking>().check)
			{
                placeDressing();
			}
		}
	}

	private void placeDressing()
	{
		transform.GetComponent<Renderer>().enabled = false;
        Vector3 temp_position = transform.position;
        // factoryID is 1-based, so factoryID 1 selects ingredientsArray[0].
        int arrayID = factoryID - 1;
        GameObject dressing = Instantiate(ingredientsArray[arrayID], temp_position, Quaternion.Euler(90f, 180f, 0f));
        dressing.transform.parent = transform;
        dressing.name = factoryID.ToString();
        // The new dressing is the last child, so index 0 is an older child. That older one is
        // destroyed, leaving one dressing per source.
        if (dressing.transform.parent.childCount > 1)
        {
            Destroy(dressing.transform.parent.GetChild(0).gameObject);
        }
        dressing.GetComponent<DressingMover_1>().enabled = true;
		if(factoryID == 2) {
			dressing.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		}
	}
}
