/*
 * Moves the boat sprite back and forth: a linear tween to x -4000, then one to 2000, and so on.
 * flyL and flyR each start the opposite leg when the previous one ends and flip the sprite.
 */
using UnityEngine;

public class boatsc : MonoBehaviour
{
    OTTween flyLeft;
    OTTween flyRight;
    // Use this for initialization
    void Start()
    {
        // The integer range 25–29 plus 25 makes each leg last 50 to 54 seconds, and the current y
        // is kept.
        flyLeft = new OTTween(GetComponent<OTAnimatingSprite>(), Random.Range(25, 30)+25, OTEasing.Linear).Tween("position", new Vector2(-4000, GetComponent<OTAnimatingSprite>().position.y));
        flyLeft.onTweenFinish = flyL;
    }
    // Update is called once per frame
    void Update()
    {

    }
    void flyL(OTTween tween)
    {
        GetComponent<OTAnimatingSprite>()._flipHorizontal = true;
        flyRight = new OTTween(GetComponent<OTAnimatingSprite>(), Random.Range(25, 30)+25, OTEasing.Linear).Tween("position", new Vector2(2000, GetComponent<OTAnimatingSprite>().position.y));
        flyRight.onTweenFinish = flyR;
    }
    void flyR(OTTween tween)
    {
        GetComponent<OTAnimatingSprite>()._flipHorizontal = false;
        flyLeft = new OTTween(GetComponent<OTAnimatingSprite>(), Random.Range(25, 30)+25, OTEasing.Linear).Tween("position", new Vector2(-4000, GetComponent<OTAnimatingSprite>().position.y));
        flyLeft.onTweenFinish = flyL;
    }


}
