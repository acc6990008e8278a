/*
 * Darkens the trash bin while a serving plate or anything tagged ingredient is within 1 unit, and
 * exposes that state as isCloseEnoughToTrashbin. Each frame it clears the flag, checks plates
 * first and checks ingredients only if no plate is close. If neither is close, it sets the color
 * back to white.
 */
using UnityEngine;

public class TrashBinController : MonoBehaviour
{
    public AudioSource deleteSfx;
    public bool isCloseEnoughToTrashbin;
    private GameObject[] plates;
    private GameObject[] ingredients;
    private float plateDistance;
    private float ingredientDistance;
    void Awake()
    {
    }
    void Start()
    {
        isCloseEnoughToTrashbin = false;
    }
    void Update()
    {
        // Cleared every frame, so the flag reflects only this frame's distances.
        isCloseEnoughToTrashbin = false;
        plates = GameObject.FindGameObjectsWithTag("servingPlate");
        ingredients = GameObject.FindGameObjectsWithTag("ingredient");
        if (plates != null && plates.Length > 0)
        {
            checkDistanceToDelivery();
        }
        // Runs only when no plate is close, so the stations (tagged "ingredient" too) far away
        // cannot undo a close plate's tint.
        if (ingredients != null && !isCloseEnoughToTrashbin)
        {
            checkDistanceToIngredient();
        }
        if (!isCloseEnoughToTrashbin)
        {
            // Also covers frames with no plates or no ingredients, where the loops never run and
            // so never set a color.
            GetComponent<Renderer>().material.color = new Color(1, 1, 1);
        }
    }
    private void checkDistanceToDelivery()
    {
        // The first plate within 1 unit ends the search, so a plate further on cannot undo it.
        for (int i = 0; i < plates.Length; i++)
        {
            plateDistance = Vector3.Distance(transform.position, plates[i].transform.position);
            if (plateDistance < 1)
            {
                isCloseEnoughToTrashbin = true;
                GetComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.5f);
                break;
            }
            else
            {
                isCloseEnoughToTrashbin = false;
                GetComponent<Renderer>().material.color = new Color(1, 1, 1);
            }
        }
    }
    private void checkDistanceToIngredient()
    {
        // As in the plate loop, the first match within 1 unit wins. An empty array leaves the flag
        // false.
        for (int i = 0; i < ingredients.Length; i++)
        {
            ingredientDistance = Vector3.Distance(transform.position, ingredients[i].transform.position);
            if (ingredientDistance < 1)
            {
                isCloseEnoughToTrashbin = true;
                GetComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.5f);
                break;
            }
            else
            {
                isCloseEnoughToTrashbin = false;
                GetComponent<Renderer>().material.color = new Color(1, 1, 1);
            }
        }
    }
    /// <summary>
    /// Uses this object's own AudioSource rather than deleteSfx, and skips Play while that source
    /// is already playing.
    /// </summary>
    private void playSfx(AudioClip _sfx)
    {
        GetComponent<AudioSource>().clip = _sfx;
        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Play();
        }
    }
}
