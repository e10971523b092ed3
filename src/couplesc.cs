using UnityEngine;

public class couplesc : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Restarts the animation every 4 seconds, each time from a random frame, so copies do not
		// play in step.
		InvokeRepeating ("ddd", 4, 4);
	}

	void ddd(){
		GetComponent<OTAnimatingSprite> ()._startAtRandomFrame = true;
		GetComponent<OTAnimatingSprite> ().Play ();
	}

	// Update is called once per frame
	void Update () {

	}
}
