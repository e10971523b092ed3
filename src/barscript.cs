using UnityEngine;

public class barscript : MonoBehaviour {
    float xPos ;
	int Speed = 2;
	// Use this for initialization
	void Start () {
        xPos = Screen.width;
	}
	
	// Update is called once per frame
	void Update () {

		// Moves 2 units per frame, not per second; past -840 it wraps to 1680, a 2520-unit loop.
		if (transform.position.x < (-840))
		{
			transform.position = new Vector3(1680, -56.78009f, 728f);
		}
		else {
		transform.position = new Vector3(transform.position.x - Speed,-56.78009f,728f);
		}

	}
}
