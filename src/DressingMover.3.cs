using UnityEngine;

/// <summary>
/// Follows the pointer from spawn and, on release, adds the dressing to the nearest matching plate,
/// then destroys itself either way.
/// </summary>
public class DressingMover : MonoBehaviour
{
    bool dressingDragged;
    int dressingID;
    int factoryID;
    GameObject[] serving;

    Vector3 _Pos;

    void Start()
    {
        Init();
    }

    void Init()
    {
        dressingDragged = true;

        // Parses from the first digit to the end of the name, so a name like "2 (1)" would fail
        // int.Parse; a name with no digit gives startIndex -1 and Substring throws.
        char[] OnlyDigits = "0123456789".ToCharArray();
        int startIndex = transform.name.IndexOfAny(OnlyDigits);
        string myText = transform.name.Substring(startIndex);
        dressingID = int.Parse(myText);
        // Dressing IDs 1, 2, 3 map to delivery content IDs 5, 6, 7, which PlateHandler stores
        // alongside the base ingredient IDs.
        factoryID = dressingID + 4;

        // Dressings 1 and 2 go only on main plates; every other ID goes on entree plates.
        if (dressingID == 1 || dressingID == 2)
        {
            serving = GameObject.FindGameObjectsWithTag("servingPlate-main");
        }
        else
        {
            serving = GameObject.FindGameObjectsWithTag("servingPlate-antree");
        }
    }

    private void Update()
    {

        if (Input.GetMouseButton(0) && dressingDragged == true)
        {
            followInputPosition();
        }

        // With no touches at all this is true every frame on desktop too, so the drop check runs
        // on the first frame after spawn unless a touch is held.
        if (Input.GetMouseButtonUp(0) || Input.touches.Length < 1)
        {
            if (dressingDragged == true)
            {
                checkCorrectDressingPlacement();
            }
        }
    }

    void checkCorrectDressingPlacement()
    {
        // Only plates within 1 unit count; minDistance stays 100 when none is found, which fails
        // the range test below and skips placement.
        float minDistance = 100f;
        int minIndex = -1;

        for (int i = 0; i < serving.Length; i++)
        {
            float tempDistance = Vector3.Distance(serving[i].transform.position, transform.position);

            if (minDistance >= tempDistance && tempDistance <= 1f)
            {
                minIndex = i;
                minDistance = tempDistance;
            }
        }

        // A distance of exactly 0 is treated as no match.
        if (minDistance > 0 && minDistance <= 1)
        {
            if (dressingID == 1)
            {
                // The plate's first child encodes what is on it by name letters: "M" main, "A"
                // entree, "D1"/"D2" dressings already added.
                GameObject placement = serving[minIndex].transform.GetChild(0).gameObject;
                string path = string.Empty;

                // Requires a main dish and no D1 yet, so the same dressing cannot be added twice;
                // if D2 is present the combined product replaces it.
                if (placement.name.Contains("M") && !placement.name.Contains("D1"))
                {
                    if (placement.name.Contains("D2"))
                    {
                        Debug.Log("Adding Main Dressing D1 and D2");
                        path = "Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/MD1D2";
                    }
                    else
                    {
                        Debug.Log("Adding Main Dressing D1");
                        path = "Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/MD1";
                    }
                    // The content ID is recorded before the visual swap so the plate's delivery
                    // list matches what is shown.
                    serving[minIndex].transform.GetComponent<PlateHandler>().deliveryItemsContent.Add(factoryID);
                    GameObject myIngredient = (GameObject) Instantiate(Resources.Load(path), placement.transform.position, Quaternion.Euler(90f, 180f, 0f));
                    myIngredient.transform.parent = placement.transform.parent;
                    myIngredient.transform.localScale = new Vector3(0.07278176f, 0.004124201f, 0.05616003f);
                    // The old product child is destroyed so GetChild(0) keeps pointing at the
                    // current product. Destroy takes effect at frame end, so the new child sits
                    // beside it until then.
                    Destroy(placement);
                }

            }
            else if (dressingID == 2)
            {
                GameObject placement = serving[minIndex].transform.GetChild(0).gameObject;
                string path = string.Empty;

                if (placement.name.Contains("M") && !placement.name.Contains("D2"))
                {
                    if (placement.name.Contains("D1"))
                    {
                        Debug.Log("Adding Main Dressing D1 and D2");
                        path = "Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/MD1D2";
                    }
                    else
                    {
                        Debug.Log("Adding Main Dressing D2");
                        path = "Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/MD2";
                    }
                    serving[minIndex].transform.GetComponent<PlateHandler>().deliveryItemsContent.Add(factoryID);
                    GameObject myIngredient = (GameObject)Instantiate(Resources.Load(path), placement.transform.position, Quaternion.Euler(90f, 180f, 0f));
                    myIngredient.transform.parent = placement.transform.parent;
                    myIngredient.transform.localScale = new Vector3(0.07278176f, 0.004124201f, 0.05616003f);
                    Destroy(placement);
                }
            }
            else
            {
                GameObject placement = serving[minIndex].transform.GetChild(0).gameObject;

                if (placement.name.Contains("A") && !placement.name.Contains("D1"))
                {
                    Debug.Log("Adding Entree Dressing D1");
                    serving[minIndex].transform.GetComponent<PlateHandler>().deliveryItemsContent.Add(factoryID);
                    GameObject myIngredient = (GameObject)Instantiate(Resources.Load("Prefabs/Restaurant-" + MapController.selectedRestaurant + "/Products/AD1"), placement.transform.position, Quaternion.Euler(90f, 180f, 0f));
                    myIngredient.transform.parent = placement.transform.parent;
                    myIngredient.transform.localScale = new Vector3(0.07278176f, 0.004124201f, 0.05616003f);
                    Destroy(placement);
                }
            }
        }

        // Restores the station renderer hidden by DressingIngredientsHandler for factoryID 3; this
        // relies on the dressing still being parented to its station.
        transform.parent.GetComponent<Renderer>().enabled = true;
        dressingDragged = false;
        Debug.Log("dressingDragged: " + dressingDragged);
        Destroy(transform.gameObject);

    }

    void followInputPosition()
    {
        _Pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _Pos = new Vector3(_Pos.x, _Pos.y, -0.5f);
        transform.position = _Pos + new Vector3(0, 0, 0);
    }

}
