using UnityEngine;

public class ddj : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Needs an object named ALL2 with a don component in the scene.
		GameObject.Find("ALL2").GetComponent<don>().dop();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
