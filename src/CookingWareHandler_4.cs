/*
 * Plays the cooking sound once each time this cookware turns from empty to filled; other scripts
 * set isCookingWareEmpty, and playedOnce is rearmed whenever the cookware is empty again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CookingWareHandler_4 : MonoBehaviour
{
    public bool isCookingWareEmpty;

    public AudioSource cookingSfx;
    bool playedOnce;

    // Use this for initialization
    void Start()
    {
        isCookingWareEmpty = true;
        playedOnce = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isCookingWareEmpty)
        {
            if (!playedOnce)
            {
                AudioController.Instance.PlayEffect(cookingSfx);
                playedOnce = true;
            }
        }

        if (isCookingWareEmpty)
        {
            playedOnce = false;
        }
    }

}
