using UnityEngine;

/// <summary>
/// Cooks for cookingTime, then burns after burningTime more, e.g. 10 + 5 = 15 s, unless it is being
/// dragged or already plated.
/// </summary>
public class IngredientsCookHandler : MonoBehaviour
{
    public float cookingTime = 10f;
    public float burningTime = 5f;
    public bool isDishBurned;

    int dishID;
    float currentTimer;
    bool isDishCooked;

    // Use this for initialization
    void Start()
    {
        string myTemp = transform.name.Substring(4);
        string[] myTempArray = myTemp.Split('(');
        dishID = int.Parse(myTempArray[0]);

        currentTimer = 0f;
        isDishCooked = false;
        isDishBurned = false;
    }

    // Update is called once per frame
    void Update()
    {
        currentTimer += Time.deltaTime;

        // The burn check comes first, but isDishCooked is set at 10 s, so the cooked branch has
        // already run before a burn.
        if (currentTimer >= (cookingTime + burningTime) && !isDishBurned && !GetComponent<IngredientMover>().ingredientDragged && !GetComponent<IngredientMover>().mealReady)
        {
            //DISH BURNT
            Debug.Log("dish burned");
            isDishBurned = true;
            gameObject.GetComponent<Renderer>().material.color = new Color(0.1f, 0.1f, 0.1f, 1);
        }
        else if (currentTimer >= cookingTime && !isDishCooked)
        {
            Debug.Log("dish cooked");
            isDishCooked = true;
            gameObject.GetComponent<Renderer>().material.color = new Color(0.32f, 0.32f, 0.32f, 1);
            // The dish is moved 0.1 forward in local z when cooked and IngredientMover is enabled,
            // making it draggable only then.
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z + 0.1f);
            GetComponent<IngredientMover>().enabled = true;

        }
    }

    /// <summary>
    /// Not called from this class; it frees the counter slot and the cookware the same way binning
    /// does.
    /// </summary>
    void BurntDish()
    {
        MainGameController.mainIngredientsInfo[dishID - 1].CurrentCount--;
        MainGameController.mainIngredientsInfo[dishID - 1].CanCreate = true;
        GetComponentInParent<CookingWareHandler>().isCookingWareEmpty = true;
        Destroy(gameObject);
    }
}
