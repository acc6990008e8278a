/*
 * UI hook that loads a scene by name through Application.LoadLevel.
 */
using UnityEngine;

public class ScreenChanger : MonoBehaviour {

	public void LoadScene (string name) 
	{
		Application.LoadLevel(name);
	}
	
}
