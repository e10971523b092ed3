/*
 * Keeps one object alive across scene loads that draws a Back button; in "intro" it jumps to
 * "Overview", and elsewhere the button or Escape loads the scene named by "PrevLev".
 */
using UnityEngine;

public class backbutt : MonoBehaviour {
	
	 void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	void OnGUI () {
		if (Application.loadedLevelName=="Overview") return;
		if (Application.loadedLevelName=="intro") {
		DontDestroyOnLoad(gameObject);
			Application.LoadLevel("Overview");
			return;
		}
		if (GUI.Button(new Rect(Screen.width-100,Screen.height-50,100,50),"Back") || 
			Input.GetKeyDown(KeyCode.Escape )) {
			if (Application.loadedLevelName!="Overview" ) 
			Application.LoadLevel( PlayerPrefs.GetString("PrevLev"));
		}
	}
		
	
	// Update is called once per frame
	void Update () {
	
	}
}
