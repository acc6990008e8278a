using UnityEngine;

public class SideOrderPlacementHandler_3 : MonoBehaviour
{
    public bool isSideOrderSpotEmpty;
    public AudioSource cookingSfx;

    // Start is called before the first frame update
    void Start()
    {
        isSideOrderSpotEmpty = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame: the cooking sound loops while the dish in this spot is uncooked and
        // stops once it is cooked.
        if (this.transform.childCount > 0)
        {
            if(this.transform.GetComponentInChildren<SideOrderCookHandler_3>().isSideOrderCooked)
            {
                AudioController.Instance.StopEffect(cookingSfx);
            }
            else
            {
                AudioController.Instance.PlayEffectInLoop(cookingSfx);
            }
        }
    }
}
