using UnityEngine;

public class Joystick : MonoBehaviour {

	OTSprite knob;
	public OTSprite armSh;
	public bool isDragging;
	Vector2 defPos;
	public float power;
	public OTSprite aimer;
	Vector2 aimerScale;
	
	public OTAnimatingSprite mainChar;
	public OTAnimatingSprite mainArm;
	
	public BodyLogic bodlog;
	
	float ang;

	bool pullJustStarted;
	bool inCancelZone;
	
	void Start () {
		knob = GetComponent<OTSprite>();
		knob.onDragging = dragFun;
		knob.onDragStart = dragStart;
		knob.onDragEnd = dragEnd;
		armSh.visible = false;
		defPos = knob.position;
		// The knob can be dragged only within a 200x200 box centred on its start position.
		knob.worldBounds = new Rect(defPos.x-100,defPos.y-100,200,200);
		aimerScale = aimer.size;
		aimer.size = new Vector2(0,0);
		knob.visible = false;
		}
	
	void dragFun(OTObject dragObj) {
		if (GameObject.FindGameObjectsWithTag("alien").Length == 0) { return; }
		
		// Power is the drag distance from the rest point, capped at 100, and also scales the aimer
		// from 0 to full size.
		power = Vector2.Distance(knob.position,defPos);
		power = Mathf.Min(power,100);
		
		
		
		// Drags of 20 units or less count as a cancel and reset the character; past 20, pullJustStarted
		// restarts the pulling animations once.
		if (power > 20) {
			
			if (inCancelZone) { pullJustStarted = true; inCancelZone = false; }
			
			// Drags to the left of or above the rest point are ignored for aiming, so ang stays
			// within (-pi/2, 0]; power is cleared, so releasing there throws nothing.
			if (knob.position.x - defPos.x < 0 || knob.position.y > defPos.y) {
				power = 0;
				mainArm.looping = false;
				mainChar.looping = false;
				return;
			}
			aimer.size = new Vector2(aimerScale.x*power/100,aimerScale.y*power/100);
			if (pullJustStarted) {
			mainArm.Stop();
			mainChar.Stop();
			mainArm.looping = false;
			mainChar.looping = false;
			mainArm.Play(bodlog.pullingArmCurrent);
			mainChar.Play(bodlog.pulling);
			}
			pullJustStarted = false;
			// Atan of y over x; the guard above keeps x positive, so the quadrant is known without
			// Atan2.
			ang = Mathf.Atan((knob.position.y - defPos.y)/(knob.position.x - defPos.x));
			
			
			
			
			
			
			// The arm is rotated only once the pull animation has finished, so it is not turned
			// mid-animation.
			if (!mainArm.isPlaying) {
			armSh.visible = true;
			mainArm.rotation = ang*180/Mathf.PI;
			armSh.rotation = ang*180/Mathf.PI;
			}
		}
		else {
			
			if (!inCancelZone) {
			armSh.visible = false;
			
			pullJustStarted = false;
			inCancelZone = true;
			power =  0f;
			aimer.size = new Vector2(aimerScale.x*power/100,aimerScale.y*power/100);
			mainArm.looping = true;
			mainChar.looping = true;
			bodlog.restChar();
			mainArm.rotation = 0;
			}
		}
		}
	void dragStart(OTObject dragObj) {
		if (GameObject.FindGameObjectsWithTag("alien").Length == 0) { return; }
		isDragging = true;
		}
	void dragEnd(OTObject dragObj) {
		if (GameObject.FindGameObjectsWithTag("alien").Length == 0) { return; }
		// Releasing at power 20 or less throws nothing and leaves the joystick where it was, unless
		// the pull was ignored for aiming: then the knob goes back to the rest point.
		if (power > 20) {
			armSh.visible = false;
			isDragging = false;
			knob.position = new Vector2(defPos.x,defPos.y);
			new OTTween(aimer,0.25f,OTEasing.StrongOut).Tween("size",new Vector2(0,0));
			mainArm.rotation = 0;
			mainArm.visible = false;
			bodlog.Throw(ang, power);	
		}
		else if (Vector2.Distance(knob.position,defPos) > 20) { knob.position = defPos; }
	}
	
	
	void Update () {
	
	}
}
