/*
 * Loops the cooking sound while the side order in this spot is not yet cooked, and stops it once
 * it is cooked. Spots with no child make no sound calls.
 */
using UnityEngine;

public class SideOrderPlacementHandler_0 : MonoBehaviour
{
    /// <summary>
    /// Set false by SideOrderHandler_0 when it spawns an order here. Set true again by a correct
    /// serve.
    /// </summary>
    public bool isSideOrderSpotEmpty;
    public AudioSource cookingSfx;

    void Start()
    {
        isSideOrderSpotEmpty = true;
    }

    void Update()
    {
        if(transform.childCount > 0)
        {
            if (!transform.GetComponentInChildren<SideOrderCookHandler_0>().isSideOrderCooked)
            {
                AudioController.Instance.PlayEffectInLoop(cookingSfx);
            }
            else
            {
                AudioController.Instance.StopEffect(cookingSfx);
            }
        }
    }
}
