using UnityEngine;

public class powerScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
		// Each 2 second tween matches the 2 second repeat, so spins run back to back.
		InvokeRepeating("Spin",0,2);
		
	}
	
	// Update is called once per frame
	void Update () {
	
		
	}
	
	void Spin()
	{
		OTTween spinTween = new OTTween(this.GetComponent<OTSprite>(), 2f, OTEasing.Linear)
					  .Tween("rotation", -720);
	}
}
