/*
 * Confirming spends one life, hides this popup, stores LevelsLayer as the next scene, shows the
 * optional splash, restores timeScale to 1 and loads the level. The cross button reopens the pause
 * popup instead.
 */
using UnityEngine;

public class LooseLife : MonoBehaviour
{
    public GameObject loadingSplash;

    public void OKButtonPressed()
    {
        InitScript.Instance.SpendLife(1);

        this.gameObject.SetActive(false);
        PlayerPrefs.SetString(SharedPreferences.SceneToBeLoaded, "LevelsLayer");
        if (loadingSplash != null)
        {
            loadingSplash.SetActive(true);
        }
        Time.timeScale = 1;
        Application.LoadLevel("LevelsLayer");
    }
    public void CrossPressed()
    {
        this.gameObject.SetActive(false);
        GameObject.Find("Canvas").gameObject.transform.Find("PausePopup").gameObject.SetActive(true);
    }
}
