/*
 * Marks a side order spot free at start. While the spot holds a child, it loops the cooking sound
 * until that child's SideOrderCookHandler reports cooked, then stops it.
 */
using UnityEngine;

public class SideOrderPlacementHandler : MonoBehaviour
{
    public bool isSideOrderSpotEmpty;
    public AudioSource cookingSfx;

    void Start()
    {
        isSideOrderSpotEmpty = true;
    }

    void Update()
    {
        if (transform.childCount > 0)
        {
            if (transform.GetComponentInChildren<SideOrderCookHandler>().isSideOrderCooked)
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
