using UnityEngine;
using UnityEngine.UI;

public class LoadingScript : MonoBehaviour {

	public float loadingTime;
	public Image loadingBar; 
	public Text percent;
	bool called;
	AsyncOperation oo;

	// Use this for initialization
	void Start () 
	{
		called = false;
		loadingBar.fillAmount = 0;
		oo = Application.LoadLevelAsync (1);
		oo.allowSceneActivation = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (loadingBar.fillAmount <= 1) {
			loadingBar.fillAmount = loadingBar.fillAmount + (1 / loadingTime) * Time.deltaTime;
		}
		
		if (loadingBar.fillAmount == 1 && called == false) {
			oo.allowSceneActivation = true;
			called = true;
		}

		percent.text =  (loadingBar.fillAmount *100).ToString("f0") + "%";
	}


}
