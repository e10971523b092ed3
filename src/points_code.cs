using UnityEngine;

public class points_code : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
		
		
		
		// Fades the popup in over a quarter second; it only looks like a fade if its alpha starts
		// below 1.
		new OTTween(this.GetComponent<OTSprite>(),0.25f,OTEasing.Linear)
		.Tween("alpha",1);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
