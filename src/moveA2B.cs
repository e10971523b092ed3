using UnityEngine;

public class moveA2B : MonoBehaviour {

	bool sw;
	public int A = -4000;
	public int B = 2000;
	public float S = 20;
	void Start () {
		// Starts at x = A with y kept, then moves linearly to x = B over S seconds. The defaults
		// cover 6000 units in 20 s, which is 300 units per second.
		GetComponent<OTAnimatingSprite>().position = new Vector2(A, GetComponent<OTAnimatingSprite>().position.y);

		(new OTTween(this.GetComponent<OTAnimatingSprite>(), S, OTEasing.Linear)).Tween("position", new Vector2(B, GetComponent<OTAnimatingSprite>().position.y));

		GetComponent<OTAnimatingSprite>()._flipHorizontal = false;

		// anf runs each time the animation finishes and starts a new S-second tween from the
		// current position.
		GetComponent<OTAnimatingSprite>().onAnimationFinish = anf;
	}

	void anf(OTObject aa)
	{
		if (!sw)
		{
			(new OTTween(this.GetComponent<OTAnimatingSprite>(), S, OTEasing.Linear)).Tween("position", new Vector2(A, GetComponent<OTAnimatingSprite>().position.y));
			GetComponent<OTAnimatingSprite>()._flipHorizontal = true;
			sw = true;
		}
		else
		{
			(new OTTween(this.GetComponent<OTAnimatingSprite>(), S, OTEasing.Linear)).Tween("position", new Vector2(B, GetComponent<OTAnimatingSprite>().position.y));
			GetComponent<OTAnimatingSprite>()._flipHorizontal = false;
			sw = false;
		}

	}
	
	// Update is called once per frame
	void Update () {
	}
}
