using UnityEngine;

public class armrotation : MonoBehaviour {

	OTAnimatingSprite sprite;


	public bool isZ=true;

	// Use this for initialization
	void Start () {
		// Cached once; null if this object has no OTAnimatingSprite.
		sprite=GetComponent<OTAnimatingSprite>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
