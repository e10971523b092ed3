/*
 * Drives a hidden cat sprite through a chain of steps. Jump shows it and plays the jump animation
 * once; when that finishes, RunP loops the run animation while tweening the cat 500 units left
 * over 4 s. The end of that tween calls Still, which loops the idle animation.
 */
using UnityEngine;

public class catManager : MonoBehaviour {

	public bool test = false;
	OTAnimatingSprite cat;

	public OTAnimation jump;
	public OTAnimation runA;
	public OTAnimation stay;
	void Start () {
		cat = GetComponent<OTAnimatingSprite>();
		cat.position = new Vector2(cat.position.x, cat.position.y-160);
		cat.visible = false;
	}
		
	void Still(OTTween tween){
		Debug.Log("In Still");
		cat.Stop();
		cat.animation = stay;
		cat.looping = true;

		cat.Play();
		cat.transform.localScale = new Vector3(cat.transform.localScale.x * 2, cat.transform.localScale.y * 2, cat.transform.localScale.z);

	}

	void emp(OTObject animat){
	}
	void RunP(OTObject animat){
		// Halved here and doubled back in Still, so each jump-run cycle leaves the scale
		// unchanged.
		cat.transform.localScale = new Vector3(cat.transform.localScale.x / 2, cat.transform.localScale.y / 2, cat.transform.localScale.z);
		cat.animation = runA;
		cat.looping = true;
		cat.Play();
		OTTween runTween = new OTTween(cat, 4, OTEasing.Linear)
			.Tween("position", new Vector2(cat.position.x- 500, cat.position.y));
		runTween.onTweenFinish = new OTTween.TweenDelegate(Still);
		// Replaces the RunP callback, so a later animation finish does not start another run.
		cat.onAnimationFinish = new OTObject.ObjectDelegate(emp);
	}

	public void Jump(){
		Debug.Log("In Jump");
		cat.animation = jump;
		cat.looping = false;
		cat.Play();
		cat.onAnimationFinish = new OTObject.ObjectDelegate(RunP);
		cat.visible = true;
	}

	void Update(){
		if(test == true){
			Debug.Log("In Test");
			test = false;
			Jump();
		}
	}
}
