using UnityEngine;

public class don : MonoBehaviour {
	public GameObject aa;
	// Use this for initialization
	void Start () {
		// Survives scene loads so dop() can still activate aa later.
		DontDestroyOnLoad(gameObject);
	}
	public void dop()
	{
		aa.SetActive(true);
	}
	// Update is called once per frame
	void Update () {
	
	}
}
