using UnityEngine;

public class emps : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Waits 0.1s so this loading scene renders before the async load begins.
		Invoke("LL",0.1f);
	}
	
	void LL()
	{
	Application.LoadLevelAsync(PlayerPrefs.GetString("emp"));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
