using UnityEngine;
using UnityEngine.SceneManagement;

public class CookingWareHandler_2 : MonoBehaviour {

	public bool isCookingWareEmpty;

	public AudioSource cookingSfx;

	// Use this for initialization
	void Start () {
		isCookingWareEmpty = true;
	}
	
	// Update is called once per frame
	void Update () {
		// The loop is started every frame the ware is in use. It is not stopped here when the ware
		// becomes empty.
		if (!isCookingWareEmpty) {
			AudioController.Instance.PlayEffectInLoop (cookingSfx);
		} 
	}

}
