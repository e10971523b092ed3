using UnityEngine;

public class alienScream : MonoBehaviour {


	public bool per = true;
	// Use this for initialization
	void Start () {

	}

	/// <summary>
	/// Screams only on the first weapon contact; clearing per keeps later hits silent.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if (other.tag == "weapon" && per) {
			audio.Play();
			per = false;
		}
	}


	// Update is called once per frame
	void Update () {
	
	}
}
