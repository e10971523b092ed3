using UnityEngine;

public class egyptsel : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Web players and the macOS editor always start on stage index 2.
		if(Application.platform == RuntimePlatform.WindowsWebPlayer 
			|| Application.platform == RuntimePlatform.OSXWebPlayer 
			|| Application.platform == RuntimePlatform.OSXEditor)
		{
			PlayerPrefs.SetInt("stage_sel",2);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
