using UnityEngine;

public class e2sc : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Random pitch between 0.8 and 1.2 varies repeats of the same sound.
		audio.pitch = Random.Range(0.8f,1.2f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
