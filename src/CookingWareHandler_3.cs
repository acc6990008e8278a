/*
 * Drives an oven's flashing light and cooking sound while it holds a meal, and shows the
 * empty-oven sprite otherwise. Start treats an object as an oven if its name starts with "3" or
 * contains "4", and caches the child SpriteRenderer and its first sprite. The light runs only
 * while isCookingWareEmpty is false; Start sets it true, so every oven begins empty. When
 * startOven is set, Update clears it, shows one light frame, may play the cooking effect and
 * starts BakeMeal, which sets it again 0.5 s later, so the frame changes about twice a second
 * rather than every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CookingWareHandler_3 : MonoBehaviour
{
    public bool isCookingWareEmpty;
    public Sprite[] lightAnimSprites;
    public float framesPerSecond;

    private bool isOvenCookingWare;
    private float bakeOvenRate = 0.5f;
    private SpriteRenderer spriteRenderer;
    private Sprite emptyOvenSprite;
    private bool startOven;

    public AudioSource cookingSfx;
    public AudioClip readyBell;

    void Start()
    {
        isCookingWareEmpty = true;
        if (transform.name.StartsWith("3") || transform.name.Contains("4"))
        {
            // The per-oven sound flags are reset to false by every oven on Start, so the cooking
            // sound below only plays if something sets them true later in the scene.
            PlayerPrefs.SetString("MD1S", "false");
            PlayerPrefs.SetString("MD2S", "false");
            PlayerPrefs.SetString("MD3S", "false");
            PlayerPrefs.SetString("A1S", "false");
            PlayerPrefs.SetString("A2S", "false");
            PlayerPrefs.SetString("A3S", "false");
            isOvenCookingWare = true;
            // GetChild(0) must carry a SpriteRenderer; otherwise the as-cast gives null and the
            // sprite writes in Update throw.
            spriteRenderer = transform.GetChild(0).GetComponent(typeof(Renderer)) as SpriteRenderer;
            // Kept so Update can put back the empty look whenever isCookingWareEmpty is true.
            emptyOvenSprite = spriteRenderer.sprite;
            startOven = true;
        }
        else
        {
            isOvenCookingWare = false;
        }
    }
    void Update()
    {
        if (isOvenCookingWare && !isCookingWareEmpty && startOven)
        {
            startOven = false;
            StartCoroutine(BakeMeal());

            // The frame comes from level time. With framesPerSecond 4 at 2.6 s, (int)10.4 = 10,
            // and with 4 sprites 10 % 4 = 2. lightAnimSprites must not be empty, or the modulo
            // throws.
            int index = (int)(Time.timeSinceLevelLoad * framesPerSecond);
            index = index % lightAnimSprites.Length;
            spriteRenderer.sprite = lightAnimSprites[index];

            // The name must start with "3" and end in 1, 2 or 3 to pick its MD key. The "4" chain
            // below is tested on its own and reads the A keys.
            if (gameObject.name.StartsWith("3") && gameObject.name.EndsWith("1") && PlayerPrefs.GetString("MD1S", "false") == "true")
            {
                AudioController.Instance.PlayEffect(cookingSfx);
            }
            else if (gameObject.name.StartsWith("3") && gameObject.name.EndsWith("2") && PlayerPrefs.GetString("MD2S", "false") == "true")
            {
                AudioController.Instance.PlayEffect(cookingSfx);
            }
            else if (gameObject.name.StartsWith("3") && gameObject.name.EndsWith("3") && PlayerPrefs.GetString("MD3S", "false") == "true")
            {
                AudioController.Instance.PlayEffect(cookingSfx);
            }
            if (gameObject.name.StartsWith("4") && gameObject.name.EndsWith("1") && PlayerPrefs.GetString("A1S", "false") == "true")
            {
                AudioController.Instance.PlayEffect(cookingSfx);
            }
            else if (gameObject.name.StartsWith("4") && gameObject.name.EndsWith("2") && PlayerPrefs.GetString("A2S", "false") == "true")
            {
                AudioController.Instance.PlayEffect(cookingSfx);
            }
            else if (gameObject.name.StartsWith("4") && gameObject.name.EndsWith("3") && PlayerPrefs.GetString("A3S", "false") == "true")
            {
                AudioController.Instance.PlayEffect(cookingSfx);
            }
        }
        if (isOvenCookingWare && isCookingWareEmpty)
        {
            // This is rewritten every frame while the oven is empty, so the last light frame never
            // stays after the meal leaves.
            spriteRenderer.sprite = emptyOvenSprite;
        }
    }
    /// <summary>
    /// Re-arms the flash after 0.5 s; Update starts the next run while the oven holds a meal.
    /// </summary>
    IEnumerator BakeMeal()
    {
        yield return new WaitForSeconds(bakeOvenRate);
        startOven = true;
    }
}
