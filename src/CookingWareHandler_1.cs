using System.Collections;
using UnityEngine;

/// <summary>
/// Plate or oven. Only names starting with "3" or containing "4" count as ovens, which animate
/// their light and may play a sound while holding a dish.
/// </summary>
public class CookingWareHandler_1 : MonoBehaviour
{
    public bool isCookingWareEmpty;
    public Sprite[] lightAnimSprites;
    public float framesPerSecond;
    public AudioSource cookingSfx;
    public AudioClip readyBell;

    private bool isOvenCookingWare;
    private SpriteRenderer spriteRenderer;
    private Sprite emptyOvenSprite;
    private bool startOven;
    private float bakeOvenRate = 0.50f;

    void Start()
    {
        isCookingWareEmpty = true;

        if (transform.name.StartsWith("3") || transform.name.Contains("4"))
        {
            // An oven clears the sound keys at its start. The cooking sound below plays only for an
            // oven whose key reads "true".
            PlayerPrefs.SetString("MD1S", "false") ;
            PlayerPrefs.SetString("MD2S", "false") ;
            PlayerPrefs.SetString("MD3S", "false") ;
            PlayerPrefs.SetString("A1S", "false") ;
            PlayerPrefs.SetString("A2S", "false") ;
            PlayerPrefs.SetString("A3S", "false") ;

            isOvenCookingWare = true;
            spriteRenderer = transform.GetChild(0).GetComponent<Renderer>() as SpriteRenderer;
            emptyOvenSprite = spriteRenderer.sprite;
            startOven = true;
        }
        else
        {
            // for Plate, no need to do further stuffs
            isOvenCookingWare = false;
        }
    }

    void Update()
    {
        // used to animate ON Oven when a dish is placed inside it
        if (isOvenCookingWare && !isCookingWareEmpty && startOven)
        {
            // Clearing startOven blocks this branch until BakeMeal sets it again after
            // bakeOvenRate, so the light frame changes at most twice per second.
            startOven = false;
            StartCoroutine(BakeMeal());
            // The frame comes from time since level load, e.g. 1.3 s × 10 fps = 13, and with 4
            // sprites 13 % 4 = 1.
            int index = (int)(Time.timeSinceLevelLoad * framesPerSecond);
            index %= lightAnimSprites.Length;
            spriteRenderer.sprite = lightAnimSprites[index];
			// The first name character selects the oven group and the last selects its slot. That
			// pair picks the key that gates the sound.
			if(this.gameObject.name.StartsWith("3") && this.gameObject.name.EndsWith("1"))
			{
				if(PlayerPrefs.GetString("MD1S", "false") == "true")
				AudioController.Instance.PlayEffect(cookingSfx);
			}
			else if(this.gameObject.name.StartsWith("3") && this.gameObject.name.EndsWith("2"))
			{
				if(PlayerPrefs.GetString("MD2S", "false") == "true")
				AudioController.Instance.PlayEffect(cookingSfx);
			}
			else if(this.gameObject.name.StartsWith("3") && this.gameObject.name.EndsWith("3"))
			{
				if(PlayerPrefs.GetString("MD3S", "false") == "true")
				AudioController.Instance.PlayEffect(cookingSfx);
			}
			else if(this.gameObject.name.StartsWith("4") && this.gameObject.name.EndsWith("1"))
			{
				if(PlayerPrefs.GetString("A1S", "false") == "true")
				AudioController.Instance.PlayEffect(cookingSfx);
			}
			else if(this.gameObject.name.StartsWith("4") && this.gameObject.name.EndsWith("2"))
			{
				if(PlayerPrefs.GetString("A2S", "false") == "true")
				AudioController.Instance.PlayEffect(cookingSfx);
			}
			else if(this.gameObject.name.StartsWith("4") && this.gameObject.name.EndsWith("3"))
			{
				if(PlayerPrefs.GetString("A3S", "false") == "true")
				AudioController.Instance.PlayEffect(cookingSfx);
			}
        }

        // used to animate OFF Oven when dish is removed from it
        if (isOvenCookingWare && isCookingWareEmpty)
        {
            // Rearming startOven lets the next dish restart the light at once.
            spriteRenderer.sprite = emptyOvenSprite;
            startOven = true;
        }
    }

    /// <summary>
    /// Sets startOven after 0.5 s, so that Update starts the next run while the oven holds a dish.
    /// </summary>
    private IEnumerator BakeMeal()
    {
        yield return new WaitForSeconds(bakeOvenRate);
        startOven = true;
    }
}
