/*
 * Turns a tap or click on this dispenser into a fresh dressing object. Each frame
 * managePlayerTouch builds a ray from a first touch that has just begun, or else from a left mouse
 * press, and raycasts. Only a hit on an object tagged ingredient, named like this dispenser, whose
 * Movmentchecking check is true, calls placeDressing.
 */
using UnityEngine;

public class DressingIngredientsHandler_3: MonoBehaviour {

  public GameObject[] ingredientsArray;
  public int factoryID;

  RaycastHit hitInfo;
  Ray ray;

  // Use this for initialization
  void Start () {

  }

  // Update is called once per frame
  void Update () {
    managePlayerTouch();
  }

  void managePlayerTouch() {

    if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began) {
      ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
    } else if (Input.GetMouseButtonDown(0)) {
      ray = Camera.main.ScreenPointToRay (Input.mousePosition);

    } else {
      return;
    }

    if (Physics.Raycast (ray, out hitInfo))
    {
      GameObject hitObject = hitInfo.transform.gameObject;

      if (hitObject.tag == "ingredient")
      {

        if (hitObject.name == gameObject.name)
        {

          if (gameObject.GetComponent<Movmentchecking>().check == true)
          {

            placeDressing();
          }
        }

      }

    }
  }

  // Spawns a draggable dressing at this dispenser:
  void placeDressing ()
  {

    // If HotSauce, hide this object's renderer:
    if (factoryID == 3)
    {
      gameObject.transform.GetComponent<Renderer>().enabled = false;
    }

    Vector3 ingredientPos = gameObject.transform.position;
    // factoryID maps to element factoryID - 1, so factoryID 3 picks element 2.
    int index = factoryID - 1;
    GameObject ingredient = Instantiate(ingredientsArray[index], ingredientPos, Quaternion.Euler(90, 180, 0));
    ingredient.transform.parent = gameObject.transform;
    ingredient.name = factoryID.ToString();

    // Keep only the newest dressing:
    if (ingredient.transform.parent.childCount > 1) {

      // The new dressing is the last child, so child 0 is the older one; destroying it leaves only
      // the newest dressing under the dispenser.
      Destroy(ingredient.transform.parent.GetChild(0).gameObject);
    }

    ingredient.GetComponent<DressingMover_3>().enabled = true;
    if(factoryID == 3) {
      ingredient.transform.localScale = new Vector3(0.2f,0.01f,0.125f);
    }
  }
}
