/*
 * Loads build scene 1 in the background while a bar fills over loadingTime seconds, and lets that
 * scene activate only once the bar reads full.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingScript : MonoBehaviour {

	public float loadingTime;
	public Image loadingBar; 
	public Text percent;
	bool sceneActivated;
	AsyncOperation sceneLoad;

	// Use this for initialization
	void Start () 
	{
		sceneActivated = false;
		loadingBar.fillAmount = 0;
		sceneLoad = Application.LoadLevelAsync (1);
		sceneLoad.allowSceneActivation = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (loadingBar.fillAmount <= 1) {
			// Each frame adds deltaTime/loadingTime, so with loadingTime 4 the bar fills in about
			// four seconds.
			loadingBar.fillAmount = loadingBar.fillAmount + (1 / loadingTime) * Time.deltaTime;
		}
		
		if (loadingBar.fillAmount == 1 && sceneActivated == false) {
			sceneLoad.allowSceneActivation = true;
			sceneActivated = true;
		}

		percent.text =  (loadingBar.fillAmount *100).ToString("f0") + "%";
	}


}
