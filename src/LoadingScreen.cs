using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
    public Sprite[] LoadingImage;
    private AsyncOperation sceneLoad;
    private int index;
    public string SceneName;
    public GameObject Anim;
    // Use this for initialization
    void Start()
    {
        index = 0;
        StartCoroutine(ShowLoadingIamges());
    }

    /// <summary>
    /// Advances one frame every 0.1 seconds. Frame 0 shows only if it is the sprite set in the
    /// editor.
    /// </summary>
    IEnumerator ShowLoadingIamges() {
        yield return new WaitForSeconds(0.1f);
        index++;
        if (index < LoadingImage.Length)
        {
            Anim.GetComponent<Image>().sprite = LoadingImage[index];
        }
        if (index > 18)
        {
            yield break;
        }
        StopCoroutine(ShowLoadingIamges());
        // Each pass starts the next one until index passes 18; past the sprite count the image
        // stays on the last frame.
        StartCoroutine(ShowLoadingIamges());
    }

}
