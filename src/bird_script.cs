/*
 * Drives one bird sprite that paces between two x bounds, using linear tweens of random length and
 * flipping to face its direction. It takes off when other code raises the public state to 1.
 * Update notices the rise, stops the running walk, remembers its direction and plays the
 * non-looping take-off animation. Fly then starts a looping flight toward x -4000 or 2000.
 * walkLoop keeps a walk or a flight bouncing by checking which stored tween just finished and
 * starting the opposite one.
 */
using UnityEngine;

public class bird_script : MonoBehaviour {
    public OTAnimation animationWalk;
    public OTAnimation animationAway;
    public OTAnimation animationFly;
    public OTAnimatingSprite myBody;

    public int state;
    private int curState;
    OTTween walkRight;
    OTTween walkLeft;
    OTTween flyRight;
    OTTween flyLeft;
    int boundShift;

    bool headingLeft = true;

	// Use this for initialization
	void Start () {
		// Wide screens start the bird further left and 100 units higher.
		if(Screen.height / (1.0f * Screen.width)<0.65f)
		{
			myBody.position = new Vector2(Random.Range(-1335, -1160) , myBody.position.y+100f);
		}
		else
		{
        	myBody.position = new Vector2(Random.Range(-1175, -1050), myBody.position.y);
		}
        
        
        // Narrower screens keep the unshifted bounds of -1175 and -1050.
        boundShift = 0;
        // boundShift moves both walk bounds 160 units left on wide screens to match that start.
        if(Screen.height / (1.0f * Screen.width)<0.65f)
		{
			boundShift = 160;
		}
        

        // A random float in 0–3 is above 2 about one time in three, so the bird walks left first
        // that often.
        if (Random.Range(0f, 3f) > 2f)
        {
            // The integer Random.Range(10, 20) gives a walk of 10 to 19 seconds, and the y
            // position is kept.
            walkLeft = new OTTween(myBody, Random.Range(10, 20), OTEasing.Linear).Tween("position", new Vector2(-1175-boundShift, myBody.position.y));
            walkLeft.onTweenFinish = walkLoop;
			myBody._flipHorizontal = true;
        }
        else
        {
            walkRight = new OTTween(myBody, Random.Range(10, 20), OTEasing.Linear).Tween("position", new Vector2(-1050-boundShift, myBody.position.y));
            walkRight.onTweenFinish = walkLoop;
			myBody._flipHorizontal = false;
        }
	}
    void walkLoop(OTTween tween)
    {

        // The finished tween is matched by equality against the four fields, so each field must
        // hold the latest tween of its kind. Fields still null never match.
        if (tween.Equals(walkRight))
        {
            walkLeft = new OTTween(myBody, Random.Range(10, 20), OTEasing.Linear).Tween("position", new Vector2(-1175-boundShift, myBody.position.y));
            walkLeft.onTweenFinish = walkLoop;
			myBody._flipHorizontal = true;
        }
        else if (tween.Equals(walkLeft))
        {
            walkRight = new OTTween(myBody, Random.Range(10, 20), OTEasing.Linear).Tween("position", new Vector2(-1050-boundShift, myBody.position.y));
            walkRight.onTweenFinish = walkLoop;
			myBody._flipHorizontal = false;
        }else if(tween.Equals(flyRight))
        {
            // The duration is 25–29 minus 5, so 20 to 24 seconds for each flight leg.
            flyLeft = new OTTween(myBody, Random.Range(25,30)-5, OTEasing.Linear).Tween("position", new Vector2(-4000, myBody.position.y));
            flyLeft.onTweenFinish = walkLoop;
			myBody._flipHorizontal = true;
        }
        else if (tween.Equals(flyLeft))
        {
            flyRight = new OTTween(myBody, Random.Range(25, 30)-5, OTEasing.Linear).Tween("position", new Vector2(2000, myBody.position.y));
            flyRight.onTweenFinish = walkLoop;
			myBody._flipHorizontal = false;
        }
    }
    /// <summary>
    /// Runs when take-off ends; headingLeft keeps the direction of the interrupted walk, and
    /// defaults to left if no walk was running.
    /// </summary>
    void Fly(OTObject animat)
    {

        if (headingLeft)
        {
            // This first leftward flight lasts 10 to 14 seconds (5–9 plus 5), while the rightward
            // one below lasts 15 to 19.
            flyLeft = new OTTween(myBody, Random.Range(5, 10)+5, OTEasing.Linear).Tween("position", new Vector2(-4000, myBody.position.y));
            flyLeft.onTweenFinish = walkLoop;
			myBody._flipHorizontal = true;
        }
        else
        {
            flyRight = new OTTween(myBody, Random.Range(15,20), OTEasing.Linear).Tween("position", new Vector2(2000, myBody.position.y));
            flyRight.onTweenFinish = walkLoop;
			myBody._flipHorizontal = false;
        }

        myBody.animation = animationAway;
        myBody.looping = true;
        myBody.Play();
    }
	// Update is called once per frame
	void Update () {
        // curState only ever rises to state, so each increase is handled once. Only state 1 starts
        // a take-off.
        if (curState < state)
        {

            curState = state;
            if (state == 1)
            {

                if (walkRight != null && walkRight.isRunning)
                {
                    walkRight.Stop();
                    headingLeft = false;
                }
                else if (walkLeft != null && walkLeft.isRunning)
                {
                    walkLeft.Stop();
                    headingLeft = true;
                }
                // The walk animation is stopped before the take-off clip is swapped in. Because
                // looping is off, onAnimationFinish calls Fly once, when the clip ends.
                myBody.Stop();
                myBody.animation = animationFly;
                myBody.looping = false;
                myBody.Play();
                myBody.onAnimationFinish = Fly;

            }

        }
    }
}
