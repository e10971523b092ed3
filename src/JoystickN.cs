/*
 * Turns this sprite into a drag handle that aims and fires a throw. Dragging the handle right of
 * its rest point by more than 20 units sets power, capped at 100, and an angle. These turn the arm
 * sprites, grow the aimer, dim the scene and lay out a dotted path. Releasing above the threshold
 * locks input for one second and sets a flag, and the next FixedUpdate passes angle and power to
 * bodlog2.Throw. Outside the main menu the scene is found through the object named Manager, and
 * objects tagged "alien" must exist before any drag has effect.
 */
using UnityEngine;

public class JoystickN : MonoBehaviour
{
	
	
	/// <summary>
	/// Sprite on this object whose drag events drive everything below.
	/// </summary>
	OTSprite js;
	public OTSprite armSh;
	public bool isDragging;
	Vector2 defPos;
	/// <summary>
	/// Distance of the handle from its rest point, clamped to 0–100, and kept after release so
	/// dragEnd and FixedUpdate can use it.
	/// </summary>
	public float power = 0.0f;
	public OTSprite aimer;
	/// <summary>
	/// Full aimer size, reached at power 100; the aimer is drawn at aimerScale * power / 100.
	/// </summary>
	Vector2 aimerScale;
	public OTAnimatingSprite mainChar;
	public OTAnimatingSprite mainArm;
	public BodyLogic bodlog2;
	float ang;
	public Transform blurCam;
	public OTSprite blurL;
	public bool inMainMenu;
	bool isGP = true;
	GameObject[] redDots;
	/// <summary>
	/// Original scale of one trajectory dot, shrunk per dot when the path is laid out.
	/// </summary>
	Vector3 orScale = new Vector3(0, 0, 0);
	
	
	/// <summary>
	/// Set for the first frame a pull passes the threshold after a reset, so the one-time pull
	/// setup in dragFun runs once per pull.
	/// </summary>
	bool fTime;
	
	/// <summary>
	/// True once the pose has been reset; the reset branch in dragFun skips work while it stays
	/// true.
	/// </summary>
	bool inFalse;
	bool fTimePlay = false;
	
	
	/// <summary>
	/// Grows by 3 per second; its fractional part moves the dots along the path, one full cycle
	/// every third of a second.
	/// </summary>
	float gameTimer;
	
	Vector2 newPos;
	Vector2 oldPos;
	
	public AudioClip pullSound;
	public AudioClip throwSound;
	
	void Awake() {
		if(!inMainMenu) {
			mgr = GameObject.Find("Manager").GetComponent<Manager_CS>();
			// Runs before Start deactivates the dots' parent, since a tag search only finds active
			// objects.
			redDots = GameObject.FindGameObjectsWithTag("reddot");
			foreach(GameObject b in redDots) {
				}
			}
		}
	void Start() 
	{
		if(GameObject.Find("blurLayer1")) {
		blurL = GameObject.Find("blurLayer1").GetComponent<OTSprite>();
		}
		gameObject.GetComponent<OTSprite>().materialReference = "add";
		gameTimer = 0;
		js = gameObject.GetComponent<OTSprite>();
		// binding to drag event.
		js.onDragging = dragFun;
		js.onDragStart = dragStart;
		js.onDragEnd = dragEnd;
		
		armSh.visible = false;
		defPos = js.position;
		// A 200 by 200 box centred on the rest point, so the handle moves at most 100 along each
		// axis; a diagonal pull can reach about 141 before power is clamped.
		js.worldBounds = new Rect( defPos.x - 100, defPos.y - 100, 200, 200);
		aimerScale = aimer.size;
		aimer.size = new Vector2(0, 0);
		js.visible = true;
		
			if(!inMainMenu) {
			if(blurL) {
			blurL.visible = false;
			
			new OTTween(GameObject.Find("Back").renderer.material , 1, OTEasing.StrongOut).Tween("color", new Color(0.5f, 0.5f, 0.5f, 1));
			new OTTween(GameObject.Find("Front").renderer.material , 1, OTEasing.StrongOut).Tween("color", new Color(0.5f, 0.5f, 0.5f, 1));
			}
			}
		
		if(!inMainMenu) {
		new OTTween(GameObject.Find("Back").renderer.material , 1, OTEasing.StrongOut).Tween("color", new Color(0.5f, 0.5f, 0.5f, 1));
			new OTTween(GameObject.Find("Front").renderer.material , 1, OTEasing.StrongOut).Tween("color", new Color(0.5f, 0.5f, 0.5f, 1));
		new OTTween(GameObject.Find("Sky").renderer.material , 1, OTEasing.StrongOut).Tween("color", new Color(0.5f, 0.5f, 0.5f, 1));}
		
		
		
		if(!inMainMenu) {
			redDots = GameObject.FindGameObjectsWithTag("reddot");
			// Needs at least one "reddot" object; the path loop in dragFun reads 25 of them.
			redDots[0].transform.parent.gameObject.SetActive(false);
			orScale = redDots[0].transform.localScale;
			int c = 0;
			
			foreach(GameObject b in redDots) {
				// Alpha fades from 0.5 on the first dot to 0.02 on the 25th (c = 24).
				b.GetComponent<OTAnimatingSprite>().alpha =  (1-c/25f)*0.5f;c++;
				
			}}
		
		
		
		// After a quarter second the handle's own material is made fully transparent, so it still
		// takes drags without being seen.
		Invoke("sss", 0.25f);
		
		
	}
	
	void sss() {
		renderer.material.shader = Shader.Find ("Orthello/TintedAlpha");	renderer.material.color = new Color(0, 0, 0, 0);
		
	}
	
	void dragFun(OTObject dragObj) {
		
		
		Time.timeScale = 1;
		// Ignores multi-touch and the first 1.5 seconds of the level.
		if(Input.touchCount > 1 || Time.timeSinceLevelLoad < 1.5f ) {
			return;
		}
		
		// With no aliens left the pose is reset and the drag ignored.
		if(GameObject.FindGameObjectsWithTag("alien").Length == 0 && !inMainMenu) {
			armSh.visible = false;
			fTime = false;
			inFalse = true;
			power = 0;
			aimer.size = new Vector2(aimerScale.x * power / 100, aimerScale.y * power / 100);
			mainArm.looping = true;
			mainChar.looping = true;
			bodlog2.restChar();
			mainArm.rotation = 0;
			armSh.rotation = 0;
		
		return;
		}
		
		
		
		
		
		// inputLocked is set in dragEnd and cleared by perch one second later. During that time a new
		// drag does nothing.
		if(inputLocked) {
			return;}
		
		if(!inMainMenu) {
			if(mgr.zooms != null) {
				if(mgr.zooms.isRunning) {
					mgr.zooms.Stop();
					mgr.externalPerm = false;
				}
			}
		}
		
		
		if(!inMainMenu) {
			if(mgr.m2 != null) {
				if(mgr.m2.isRunning) {
					mgr.m2.Stop();
				}
			}
		}
		
		
		
		
		if(!inMainMenu) {
			mgr.CancelInvoke("camMove2");}
		
		
		// Example: handle at (60, 80) from rest gives power 100; at (30, 0) power is 30 and the
		// pull counts, because it is right of rest and above 20.
		power = Vector2.Distance(js.position, defPos);
		power = Mathf.Min(power, 100);
		if(power > 20 && js.position.x - defPos.x > 0) {
				
				
				if(inFalse) {
					fTime = true;inFalse = false;
				}
				
				if(!inMainMenu) {
				redDots[0].transform.parent.gameObject.SetActive(true);
				}
				
				
				aimer.size = new Vector2(aimerScale.x * power / 100, aimerScale.y * power / 100);
				
				if(fTime == true) {
					canResetPose = false;
					// canResetPose stays false for one second, so the else branch below cannot reset the
					// pose straight after the pull starts.
					Invoke("mP2", 1);
					
					Vector3 shibPos = Camera.main.transform.position;
					Instantiate(Resources.Load("take6"));
					
					
					mainArm.Stop();
					mainChar.Stop();
					mainArm.looping = false;
					mainChar.looping = false;
					
					mainArm.Play(bodlog2.pullingArmCurrent);
					mainChar.Play(bodlog2.pulling);
					if(!inMainMenu) {
						
						
						new OTTween(GameObject.Find("Back").renderer.material , 1, OTEasing.StrongOut).Tween("color", new Color(0.3f, 0.3f, 0.3f, 1));
						new OTTween(GameObject.Find("Front").renderer.material , 1, OTEasing.StrongOut).Tween("color", new Color(0.2f, 0.2f, 0.2f, 1));
						new OTTween(GameObject.Find("Sky").renderer.material , 1, OTEasing.StrongOut).Tween("color", new Color(0.35f, 0.35f, 0.35f, 1));
						
					}
					if(!inMainMenu) {if(blurL) {blurCam.GetComponent<BlurEffect>().enabled = true;
					
					blurL.visible = true;
							new OTTween(GameObject.Find("Back").renderer.material , 1, OTEasing.StrongOut).Tween("color", new Color(0.25f, 0.25f, 0.25f, 1));
			new OTTween(GameObject.Find("Front").renderer.material , 1, OTEasing.StrongOut).Tween("color", new Color(0.25f, 0.25f, 0.25f, 1));
						
						new OTTween(GameObject.Find("Sky").renderer.material , 1, OTEasing.StrongOut).Tween("color", new Color(0.025f, 0.25f, 0.25f, 1));
						
						
						
					}}
					
					fTimePlay = true;
					fTime = false;
				}
				
				
				
				
				// The branch guarantees a positive x offset, so the angle lies strictly between
				// -90 and 90 degrees.
				ang =  Mathf.Atan((js.position.y - defPos.y)/( js.position.x - defPos.x ));
				
				if(mainArm.isPlaying != true) {
					
					armSh.visible = true;
					
					// The first angle after the pull animation ends is tweened over 0.25 seconds;
					// later frames set it directly.
					if(fTimePlay == true) {fTimePlay = false;
						new OTTween(mainArm , 0.25f, OTEasing.Linear).Tween("rotation",ang*180/Mathf.PI);
					if(Mathf.Abs(ang*180/Mathf.PI - armSh.rotation) < Mathf.Abs(ang*180/Mathf.PI + 360)) {
					new OTTween(armSh , 0.25f,OTEasing.Linear).Tween("rotation",ang*180/Mathf.PI);
					} else {
					new OTTween(armSh , 0.25f,OTEasing.Linear).Tween("rotation",ang*180/Mathf.PI + 360);
					}
					} else {
						
						
						mainArm.rotation =  ang*180/Mathf.PI;
						armSh.rotation = ang*180/Mathf.PI;
					}}
				
					
				if(!inMainMenu) {
				Vector2 v0 = new Vector2(300f, -200);
				
				// The launch vector points opposite to the pull, scaled by 10 per unit of power.
				Vector2 impulse = new Vector2(-10f*power*Mathf.Cos(ang), -10f*power*Mathf.Sin(ang));
					
					float gameDelta = Time.fixedDeltaTime * 3;
				
				Vector2 deltaA = -gameDelta * impulse;
				Vector2 deltaGA =  (Vector2) (gameDelta * gameDelta * Physics.gravity);
				int dotIndex = 0;
				
				int deltaTT = (int) (OT.view.zoom * -10) * 0;
				
					for(float u = 0;u < 25 - deltaTT * 0;u++) {
						
						
						if(u == 0) {
						redDots[dotIndex].GetComponent<OTAnimatingSprite>().alpha = 0;
							}
						
						if(u >= 25 - deltaTT) {
							newPos = new Vector2(0f, -1000f);
						} else {
						// Dot u sits at v0 + u * gameDelta * impulse + (u² + u)/2 * gameDelta² *
						// gravity, which sums u discrete steps. Each dot is drawn between the
						// previous dot's point and its own by the fraction gameTimer % 1, so the
						// dots crawl along the path.
						newPos = oldPos + ((v0 - u * deltaA + 0.5f*(u*u+u) * deltaGA) - oldPos ) * (gameTimer % 1);
						}
						
					redDots[dotIndex].GetComponent<OTAnimatingSprite>().position = newPos;
						
						
						oldPos = v0 - u * deltaA + 0.5f*(u*u+u) * deltaGA;
						
					// Scale falls from 1.25 times the original at the first dot to about 0.29
					// times at the 25th, plus the same crawl fraction.
					redDots[dotIndex].transform.localScale = orScale* ( 1.25f - (u/(26 - deltaTT) + gameTimer % 1/(26 - deltaTT)));
					dotIndex++;
					}
					
					}
		
		
		
		} else {if(!inFalse && canResetPose) {
			
			
			
			if(!inMainMenu) {
				redDots[0].transform.parent.gameObject.SetActive(false);
			if(blurL) {
				blurCam.GetComponent<BlurEffect>().enabled = false;
			
			blurL.visible = false; }}
					
					
					if(!inMainMenu) {
					new OTTween(GameObject.Find("Back").renderer.material , 1, OTEasing.StrongOut).Tween("color", new Color(0.5f, 0.5f, 0.5f, 1));
			new OTTween(GameObject.Find("Front").renderer.material , 1, OTEasing.StrongOut).Tween("color", new Color(0.5f, 0.5f, 0.5f, 1));
					new OTTween(GameObject.Find("Sky").renderer.material , 1, OTEasing.StrongOut).Tween("color", new Color(0.5f, 0.5f, 0.5f, 1));
					}
			armSh.visible = false;
			fTime = false;
			inFalse = true;
			power = 0;
			aimer.size = new Vector2(aimerScale.x * power / 100, aimerScale.y * power / 100);
			mainArm.looping = true;
			mainChar.looping = true;
			bodlog2.restChar();
			mainArm.rotation = 0;
			armSh.rotation = 0;
			}
		 else {mainArm.rotation = 0; }
		}
		
	
		
			
	}
	
	void dragStart(OTObject dragObj) {
			
			if(Input.touchCount > 1 ||  Time.timeSinceLevelLoad < 1) {
				return;
			}
			Time.timeScale = 1;
		
		if(GameObject.FindGameObjectsWithTag("alien").Length == 0 && !inMainMenu) {
			return;
		}
		
			// Set before the lock check, so a locked drag still counts as dragging until dragEnd
			// clears it.
			isDragging = true;
			
			
			
			if(inputLocked) {
				return;}
			
			
			
			if(!inMainMenu) {
				if(mgr.zooms != null) {
					if(mgr.zooms.isRunning) {
						mgr.zooms.Stop();
					mgr.didStartSwipe = false;
					}
				}
			}
		
		
		if(!inMainMenu) {
			if(mgr.m2 != null) {
				if(mgr.m2.isRunning) {
					mgr.m2.Stop();
				}
			}
		}
		
		
		
			
			// Releases any camera follow and brings the view back to the origin over 0.75 seconds.
			OT.view.movementTarget = null;
			new OTTween( OT.view, 0.75f, OTEasing.StrongOut).Tween("position", new Vector2(0, 0));
			
	}
	
	bool throwShib;
	
	void FixedUpdate() {
		
		// dragEnd only sets this flag; the throw itself runs here in the physics step with the
		// last angle and power.
		if(throwShib) {
			throwShib = false;
			bodlog2.Throw(ang, power);
		}
		
		if(mainArm.looping == true && mainArm.rotation != 0) {
			
			mainArm.rotation = 0;
		}
		// A pull still above the threshold while the arm loops again re-arms the one-time pull
		// setup.
		if(power > 20 && mainArm.looping == true) {
			fTime = true;
		}
		
		if(!inMainMenu) {
		// When the game ends or time is almost stopped, any visible aim is reset.
		if(mgr.isEnd || Time.timeScale < 0.1f) {
			if(aimer.size.x > 0) {
		
		armSh.visible = false;
			fTime = false;
			inFalse = true;
			power = 0;
			aimer.size = new Vector2(aimerScale.x * power / 100, aimerScale.y * power / 100);
			mainArm.looping = true;
			mainChar.looping = true;
			bodlog2.restChar();
			mainArm.rotation = 0;
			armSh.rotation = 0;
		
		
		
		return;
		}
		}
	}
	}
	
	bool canResetPose = true;
	void perch() {
		inputLocked = false;
	}
	
	void mP2() {
		canResetPose = true;
	}
	
	bool inputLocked;
	Manager_CS mgr;
	void dragEnd(OTObject dragObj) {
		if(Input.touchCount > 1 ||  Time.timeSinceLevelLoad < 1) {
				return;
			}
		// The handle is snapped back even when the release is otherwise ignored.
		js.position = defPos;
		
		
		if(inputLocked) {
			isDragging = false;
			return;
		}
		
		inputLocked = true;
		
		Invoke("perch", 1);
		
		if(GameObject.FindGameObjectsWithTag("alien").Length == 0 && !inMainMenu) {
			
		
		return;
		}
		
		
		// A throw needs both power above 20 and a visible aimer, so a release after a reset does
		// nothing.
		if(power > 20) {
			if(aimer.size.x > 0) {
				Invoke("mP2", 1);
				if(!inMainMenu) {
				redDots[0].transform.parent.gameObject.SetActive(false);
				}
		armSh.visible = false;
		
		mainArm.visible = false;
		
		isDragging = false;
		
		js.position = new Vector2(defPos.x, defPos.y);
		new OTTween(aimer , 0.25f,OTEasing.StrongOut).Tween("size", new Vector2(0, 0));
						
				
				
		
				mainArm.visible = false;
				
				mainArm.rotation = 0;	
				
				armSh.rotation = 0;
				throwShib = true;
		
					Vector3 shibPos = Camera.main.transform.position;
					// Instantiates the prefab "take7" and, outside the main menu, tells the
					// manager a throw happened.
					Instantiate(Resources.Load("take7"));
					
					if(!inMainMenu) {
					GameObject.Find("Manager").GetComponent<Manager_CS>().didThrow = true;
					}
			}
		}
		isDragging = false;
		
	}
	
	
	
	void Update()
	{
		// Runs at three times real time to drive the dot crawl in dragFun.
		gameTimer += Time.deltaTime*3;
		
		
		
		// Hides the arm and its shadow whenever it shows an animation outside the idle set and no
		// drag is active; the main menu only accepts armNormal.
		if((inMainMenu && mainArm.animation != bodlog2.armNormal && !isDragging)	|| (!inMainMenu && mainArm.animation != bodlog2.armNormal && mainArm.animation != bodlog2.armBomb && mainArm.animation != bodlog2.armFire && mainArm.animation != bodlog2.armIce && mainArm.animation != bodlog2.armEmpty  && !isDragging)) {
			mainArm.visible = false;
			armSh.visible = false;
		
		}
	
	}
	
		
	void LateUpdate() {
	// Hides the arm and its shadow after a non-idle arm animation finishes, checked after all
	// Updates.
	if(!mainArm.isPlaying && mainArm.animation != bodlog2.armNormal && mainArm.animation != bodlog2.armBomb && mainArm.animation != bodlog2.armFire && mainArm.animation != bodlog2.armIce && mainArm.animation != bodlog2.armEmpty && !isDragging) {
			mainArm.visible = false;
			armSh.visible = false;
		}
	
	}
	}
