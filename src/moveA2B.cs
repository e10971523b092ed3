/*
 * Patrols a sprite horizontally between x = A and x = B at a fixed y, and each leg takes S seconds
 * whatever the distance. With the defaults that is 6000 units in 20 s, or 300 units per second.
 * The sprite is flipped only while it heads toward A.
 */
using UnityEngine;

public class moveA2B : MonoBehaviour {

	/// <summary>
	/// Starts false because Start sends the first leg toward B, and each animationFinished call
	/// toggles it so the legs alternate.
	/// </summary>
	bool headingToA;
	public int A = -4000;
	public int B = 2000;
	public float S = 20;
	void Start () {
		// Snaps to x = A first, so the opening leg covers the full span to B.
		GetComponent<OTAnimatingSprite>().position = new Vector2(A, GetComponent<OTAnimatingSprite>().position.y);

		(new OTTween(this.GetComponent<OTAnimatingSprite>(), S, OTEasing.Linear)).Tween("position", new Vector2(B, GetComponent<OTAnimatingSprite>().position.y));

		GetComponent<OTAnimatingSprite>()._flipHorizontal = false;

		// animationFinished runs each time the animation finishes and starts a new S-second tween from the
		// current position.
		GetComponent<OTAnimatingSprite>().onAnimationFinish = animationFinished;
	}

	void animationFinished(OTObject owner)
	{
		if (!headingToA)
		{
			(new OTTween(this.GetComponent<OTAnimatingSprite>(), S, OTEasing.Linear)).Tween("position", new Vector2(A, GetComponent<OTAnimatingSprite>().position.y));
			GetComponent<OTAnimatingSprite>()._flipHorizontal = true;
			headingToA = true;
		}
		else
		{
			(new OTTween(this.GetComponent<OTAnimatingSprite>(), S, OTEasing.Linear)).Tween("position", new Vector2(B, GetComponent<OTAnimatingSprite>().position.y));
			GetComponent<OTAnimatingSprite>()._flipHorizontal = false;
			headingToA = false;
		}

	}
	
	// Update is called once per frame
	void Update () {
	}
}
