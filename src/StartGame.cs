using UnityEngine;

public class StartGame : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Shows this scene for 1.5 seconds, then loads LoadingInit.
		Invoke("LoadGame", 1.5f);
	
	}
	
	void LoadGame() {
		Application.LoadLevel("LoadingInit");
	}
	// Update is called once per frame
	void Update () {
	
	}
}
