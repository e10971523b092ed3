/*
 * Shrinks its animating sprite to 35% and flies it back and forth forever. Each leg tweens
 * linearly to x = 2000 or x = -4000 at the current y. The flyR and flyL tween-finish handlers
 * start the opposite leg and set the horizontal flip.
 */
using UnityEngine;

public class lebB : MonoBehaviour {
	OTTween flyRight;
	OTTween flyLeft;
	int s1=0;
	int s2=0;
	// Use this for initialization
	void Start () {
		GetComponent<OTAnimatingSprite>().size = new Vector2(GetComponent<OTAnimatingSprite>().size.x*0.35f,GetComponent<OTAnimatingSprite>().size.y*0.35f);
		// Random.Range with ints excludes the maximum, so 25–29 plus 15 gives a leg of 40 to 44 s.
		flyRight = new OTTween(GetComponent<OTAnimatingSprite>(), Random.Range(25,30) + 15, OTEasing.Linear);
		flyRight.Tween("position", new Vector2(2000,GetComponent<OTAnimatingSprite>().position.y));
		flyRight.onTweenFinish = flyR;
	}
	void flyL(OTTween tween)
	{
		GetComponent<OTAnimatingSprite>()._flipHorizontal = false;
		flyRight = new OTTween(GetComponent<OTAnimatingSprite>(), Random.Range(25,30) + 15, OTEasing.Linear);
		flyRight.Tween("position", new Vector2(2000,GetComponent<OTAnimatingSprite>().position.y));
		flyRight.onTweenFinish = flyR;
	}
	void flyR(OTTween tween)
	{
	GetComponent<OTAnimatingSprite>()._flipHorizontal = true;
	flyLeft = new OTTween(GetComponent<OTAnimatingSprite>(), Random.Range(25,30) + 15, OTEasing.Linear);
	// The left target -4000 lies twice as far out as the right one, 2000.
	flyLeft.Tween("position", new Vector2(-4000,GetComponent<OTAnimatingSprite>().position.y));
	flyLeft.onTweenFinish = flyL;
	}
	// Update is called once per frame
	void Update () {
		
	}
}
