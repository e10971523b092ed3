/*
 * Drives the thrower's body and arm sprite animations and launches the thrown projectile.
 * SwitchWeapon loads the pickup, arm and pulling-arm animations and the projectile prefab for a
 * weapon type, plays the pickup once, then restBody returns to the resting loop after the pickup's
 * duration. Throw picks a throw animation by angle, clones and pushes curW, and updates throw
 * counters and achievement progress. When the throw animation ends, restCharPre resets the pose
 * with an empty arm and asks for the next weapon. SwitchWeapon has to run before Throw, because
 * curW is only set there.
 */
using UnityEngine;

public class BodyLogic : MonoBehaviour {
	public OTAnimatingSprite arm;
	public OTAnimatingSprite body;
	
	public OTAnimation pickupFire;
	public OTAnimation pickupIce;
	public OTAnimation pickupBomb;
	public OTAnimation pickupNormal;
	
	
	
	public OTAnimation rest;
	
	public OTAnimation armFire;
	public OTAnimation armIce;
	public OTAnimation armBomb;
	public OTAnimation armNormal;
	public OTAnimation armEmpty;
	
	public OTAnimation pulling;
	public OTAnimation pullingArmFire;
	public OTAnimation pullingArmIce;
	public OTAnimation pullingArmNormal;
	public OTAnimation pullingArmBomb;
	
	/// <summary>
	/// Set by SwitchWeapon; Joystick plays it on the arm when a pull starts.
	/// </summary>
	public OTAnimation pullingArmCurrent;
	
	public OTAnimation throwAngleA;
	public OTAnimation throwAngleB;
	public OTAnimation throwAngleC;
	public OTAnimation throwAngleD;
	public OTAnimation throwAngleE;
	
	/// <summary>
	/// Set by SwitchWeapon; restChar and restBody replay curArm on the arm, and restCharPre swaps
	/// it to armEmpty after a throw.
	/// </summary>
	private OTAnimation curBody;
	private OTAnimation curArm;
	
	
	GameCenterSingleton gcSingleton;
	ParticleRenderer curPar;
	public ParticleRenderer parFire;
	
	public Manager_CS gameManager;
	
	/// <summary>
	/// Read once in Start, so a sign-in after Start does not enable achievement reports from Throw.
	/// </summary>
	private bool isauth;
	
	
	void Start () {
		gcSingleton = GameCenterSingleton.Instance;
		isauth = gcSingleton.IsUserAuthenticated();
		
	
	
		
	}
	
	/// <summary>
	/// Stays true from Throw until restChar clears it. onAnimationFinish remains set after a throw,
	/// so later non-looping body animations also call restCharPre; this flag turns those calls into
	/// no-ops.
	/// </summary>
	bool didThrow;
	/// <summary>
	/// Prefab that Throw clones; null until SwitchWeapon has run.
	/// </summary>
	public Rigidbody curW;
	
	public Rigidbody weapFire;
	public Rigidbody weapIce;
	public Rigidbody weapNormal;
	public Rigidbody weapBomb;
	
	public OTTween OTT;
	
	void Update () {
	}
	
	public void restChar() {
		GameObject[] redDots = GameObject.FindGameObjectsWithTag("reddot");
		// Red dots are parked far off screen at (-999,-9999) rather than destroyed, so they can be
		// reused.
		foreach(GameObject redDot in redDots) { redDot.GetComponent<OTAnimatingSprite>().position = new Vector2(-999,-9999); }
		if (gameManager) { gameManager.externalPerm = true; }
		didThrow = false;
		if (body.isPlaying) { body.Stop (); }
		body.animation = rest;	
		body.looping = true;
		body.Play();
		if (arm.isPlaying) { arm.Stop (); }
		arm.animation = curArm;	
		arm.looping = true;
		arm.Play();
		arm.visible = true;
		arm.rotation = 0;
	}
	
	/// <summary>
	/// Invoke target from SwitchWeapon; unlike restChar, it leaves didThrow and the red dots alone
	/// and stops both sprites unconditionally.
	/// </summary>
	private void restBody() {
		if (gameManager) { gameManager.externalPerm = true; }
		body.Stop();
		body.animation = rest;	
		body.looping = true;
		body.Play();
		arm.Stop();
		arm.animation = curArm;	
		arm.looping = true;
		arm.Play();
		arm.visible = true;
		arm.rotation = 0;
		
	}
	
	public void SwitchWeapon(levelInfo.wepTypes weaponType) {
		print("switch weapon");
		body.Stop();
		arm.visible = false;
		if (gameManager) { gameManager.externalPerm = true; }
		// Removes the previous weapon icon by name so only one exists; the new icon takes that
		// name further down.
		if (GameObject.Find("shibshibicon")) { Destroy(GameObject.Find("shibshibicon")); }
		GameObject icon = null;
		if (weaponType == levelInfo.wepTypes.Fire) {
			curBody = pickupFire;
			curArm = armFire;
			pullingArmCurrent = pullingArmFire;
			curW = weapFire;
			if (Application.loadedLevelName != "MainMenu") {
				icon  = Instantiate(Resources.Load("CurrentShibFire")) as GameObject;
			}
		}
		else if (weaponType == levelInfo.wepTypes.Ice)  {
			curBody = pickupIce;
			curArm = armIce;
			pullingArmCurrent = pullingArmIce;
			curW = weapIce;
			if (Application.loadedLevelName != "MainMenu") {
			icon  = Instantiate(Resources.Load("CurrentShibIce")) as GameObject;
			}
			
		}
		else if (weaponType == levelInfo.wepTypes.Bomb)  {
			curBody = pickupBomb;
			curArm = armBomb;
			pullingArmCurrent = pullingArmBomb;
			curW = weapBomb;
			if (Application.loadedLevelName != "MainMenu") {
			icon  = Instantiate(Resources.Load("CurrentShibBomb")) as GameObject;
			}
			
		}	
		else if (weaponType == levelInfo.wepTypes.Normal)  {
			curBody = pickupNormal;
			curArm = armNormal;
			pullingArmCurrent = pullingArmNormal;
			curW = weapNormal;
			if (Application.loadedLevelName != "MainMenu") {
			icon  = Instantiate(Resources.Load("CurrentShibNormal")) as GameObject;
			}
		}
		

		// icon is set only away from MainMenu, so this guard must match the guards inside the weapon
		// branches.
		if (Application.loadedLevelName != "MainMenu") {
			icon.name = "shibshibicon";
			// Slides the new icon to (0.94,0.68,0) over 1.5 seconds with a bounce easing.
			OTTween iconTween = new OTTween (icon.transform, 1.5f, OTEasing.BounceIn).Tween("position",new Vector3(0.94f,0.68f,0));
		}
		body.animation = curBody;	
		body.looping = false;
		body.Play();
		arm.Stop();
		arm.animation = curArm;	
		arm.looping = true;
		arm.Play();
		arm.visible = false;
		// If the weapon's pickup animation is unassigned, restBody is never scheduled and the arm
		// stays hidden.
		if (curBody) {
		Invoke("restBody",curBody.duration);
		}
	}
	
	bool isTablet() {
		// The diagonal is measured in inches from pixels over dpi. For example, 1536x2048 at 264
		// dpi gives 5.82 by 7.76 inches, a diagonal of about 9.7, so the result is true.
		float width = Screen.width / Screen.dpi;
        float height = Screen.height / Screen.dpi;
        double diagonalInches = Mathf.Sqrt(Mathf.Pow(width, 2) + Mathf.Pow(height,2));
		if (diagonalInches >= 6f) {
			return true;
		}
		return false;
		
	}
	
	
	
	public void Throw(float ang, float power) {
		
		
		if (gameManager) { gameManager.inThrowMode = true; gameManager.RTCONCE = true; gameManager.fTT = true;}
		arm.visible = false;
		GameObject[] trajPoints = GameObject.FindGameObjectsWithTag("trajpoint");
		foreach(GameObject trajPoint in trajPoints)
		{
			Destroy(trajPoint);
		}
		didThrow = true;
		// Each band spans pi/10 radians. For example, ang -0.5 fails the first test (-0.314) and
		// passes the second (-0.628), which selects throwAngleB. An angle at or below -pi/2 keeps
		// whatever body animation was already set.
		if (ang > -Mathf.PI*(1.0f/10.0f))  {
			body.animation = throwAngleA;
			}
		else if (ang > -Mathf.PI*(2.0f/10.0f))  {
			body.animation = throwAngleB; 
		}
		else if (ang > -Mathf.PI*(3.0f/10.0f))  {
			body.animation = throwAngleC; 
		}
		else if (ang > -Mathf.PI*(4.0f/10.0f))  {
			body.animation = throwAngleD;
		}
		else if (ang > -Mathf.PI*(6.0f/12.0f))  {
			body.animation = throwAngleE;
		}
		body.looping = false;
		body.Play();
		body.onAnimationFinish = restCharPre;
		
		
		
		// Spawns at the fixed point (300,-200), keeping the prefab's own z.
		Rigidbody projectile  = Instantiate(curW,new Vector3(300,-200,curW.transform.position.z),Quaternion.identity) as Rigidbody;
		PlayerPrefs.SetInt("nAliens",GameObject.FindGameObjectsWithTag("alien").Length);
		projectile.AddTorque(0,0,9999,ForceMode.Acceleration);
		// The force points against the drag. With power 50 and ang -pi/4 the force is about
		// (-353.6, 353.6, 0), so a drag down and right throws up and left.
		projectile.AddForce(new Vector3(-10*power*Mathf.Cos(ang),-10*power*Mathf.Sin(ang),0),ForceMode.Acceleration);
		if (gameManager) {
			// The camera follows the projectile, and the zoom is saved in initZoom; the zoom-out
			// from ZI is skipped for ice and bomb.
			OT.view.movementTarget = projectile.gameObject;
			gameManager.initZoom = OT.view.zoom;
			if (curW != weapIce && curW != weapBomb) {
			Invoke("ZI",0.05f);
			}
			
		}
		// Slow motion applies only to this level with ang between -0.8 and -0.6 and power above
		// 90. Invoke runs on scaled time, so after slowmo the second left before slowba lasts
		// about 10 real seconds at a 0.1 time scale.
		if (Application.loadedLevelName == "NELevel_11_12" && ang < -0.6f && ang > -0.8 & power > 90f) {
			Invoke("slowmo",1f);
			Invoke("slowba",2f);
			
		}
		
		
		PlayerPrefs.SetInt("nThrows",PlayerPrefs.GetInt("nThrows",0)+1);
		
		
		// The stored progress is the raw count, which equals percent toward 100. Game Center is
		// only told on the first throw and on the hundredth; the fire and bomb blocks below follow
		// the same pattern.
		if (curW == weapIce) {
			PlayerPrefs.SetInt("nThrowsIce",PlayerPrefs.GetInt("nThrowsIce",0)+1);
			int totalThrowsIce =  PlayerPrefs.GetInt("nThrowsIce",0);
			if (totalThrowsIce == 100) {
				PlayerPrefs.SetFloat("100_ice",100f);
				if (isauth) {
					if (!gcSingleton.IsAchievementComplete("100_ice")) {
					gcSingleton.ReportAchievementProgress("100_ice",100f);
				}
				}
			}
			else if (totalThrowsIce == 1) {
				PlayerPrefs.SetFloat("100_ice",totalThrowsIce);
				if (isauth) {
				gcSingleton.ReportAchievementProgress("100_ice",totalThrowsIce);
				}
			}
			else {
				PlayerPrefs.SetFloat("100_ice",totalThrowsIce);
			}
			
			
		}
		
		if (curW == weapFire) {
			PlayerPrefs.SetInt("nThrowsFire",PlayerPrefs.GetInt("nThrowsFire",0)+1);
			int totalThrowsFire =  PlayerPrefs.GetInt("nThrowsFire",0);
			if (totalThrowsFire == 100) {
				PlayerPrefs.SetFloat("100_fire",100f);
				if (isauth) {
					if (!gcSingleton.IsAchievementComplete("100_fire")) {
					gcSingleton.ReportAchievementProgress("100_fire",100f);
					}
				}
			}
			else if (totalThrowsFire == 1) {
				PlayerPrefs.SetFloat("100_fire",totalThrowsFire);
				if (isauth) {
					gcSingleton.ReportAchievementProgress("100_fire",totalThrowsFire);
				}
			}
			else {
				PlayerPrefs.SetFloat("100_fire",totalThrowsFire);
			}
			
		}
		
		if (curW == weapBomb) {
			PlayerPrefs.SetInt("nThrowsBomb",PlayerPrefs.GetInt("nThrowsBomb",0)+1);
			int totalThrowsBomb =  PlayerPrefs.GetInt("nThrowsBomb",0);
			if (totalThrowsBomb == 100) {
				PlayerPrefs.SetFloat("100_bomb",100f);
				if (isauth) {
					if (!gcSingleton.IsAchievementComplete("100_bomb")) {
						gcSingleton.ReportAchievementProgress("100_bomb",100f);
					}
				}
			}
			else if (totalThrowsBomb == 1) {
				PlayerPrefs.SetFloat("100_bomb",totalThrowsBomb);
				if (isauth) {
					gcSingleton.ReportAchievementProgress("100_bomb",totalThrowsBomb);
				}
			}
			else {
				PlayerPrefs.SetFloat("100_bomb",totalThrowsBomb);
			}
			
		}
		
		
		// nThrows rises on every throw, but these overall achievements update only where a manager
		// exists. Progress is scaled to percent: 7 throws store 70 for the 10 throws achievement,
		// and 250 throws store 25 for the 1000 throws achievement. Reports are sent only at
		// exactly 10 or 100 throws, or at 1000 or more.
		if (gameManager != null) {
			int totalThrows = PlayerPrefs.GetInt("nThrows",0);
			PlayerPrefs.SetFloat("1_shibshib",100f);
				if (totalThrows == 1 && isauth) {
				if (!gcSingleton.IsAchievementComplete("1_shibshib"))
					gcSingleton.ReportAchievementProgress("1_shibshib",100f);
				}
				
				if (totalThrows == 10) {
				PlayerPrefs.SetFloat("10_shibshib",100f);
					if (isauth) {
					if (!gcSingleton.IsAchievementComplete("10_shibshib")) {
					print("REPORTING 10 SHIBS");
					gcSingleton.ReportAchievementProgress("10_shibshib",100f);
					}
					}
				}
				else { PlayerPrefs.SetFloat("10_shibshib",10f*totalThrows); }
				
				if (totalThrows == 100) {
				PlayerPrefs.SetFloat("100_shibshib",100f);
				if (isauth) {
					if(!gcSingleton.IsAchievementComplete("100_shibshib"))
					gcSingleton.ReportAchievementProgress("100_shibshib",100f);
				}
				}
				else {  PlayerPrefs.SetFloat("100_shibshib",totalThrows); }
				
				if (totalThrows >= 1000) {
				PlayerPrefs.SetFloat("1000_shibshib",100f);
				if (isauth) {
					if (!gcSingleton.IsAchievementComplete("1000_shibshib"))
					gcSingleton.ReportAchievementProgress("1000_shibshib",100f);
				}
				}
				else {PlayerPrefs.SetFloat("1000_shibshib",(0.1f)*totalThrows);}
		}
	}
	
	void slowba() {
		// Restores normal speed and the 0.02 physics step that slowmo shrank.
		Time.timeScale = 1f;
		Time.fixedDeltaTime = 0.02f;
		Time.maximumDeltaTime = 0.04f;
	}
	void slowmo() {
			// The physics step is cut to a quarter, 0.005, so motion stays smooth while time runs
			// at a tenth.
			Time.timeScale = 0.1f;
			Time.fixedDeltaTime = 0.005f;
			Time.maximumDeltaTime = 2.33333f;
	}
		
	void ZI() {
		// Tweens the view's zoom to 0 over 4 seconds; the tween is kept in OTT.
		OTT = new OTTween (OT.view, 4f, OTEasing.StrongOut).Tween("zoom",0);		
	}
	
	void restCharPre(OTObject owner) {
		if (didThrow) {
			curArm = armEmpty;
			restChar();
			// A short delay lets the reset finish before the next weapon is loaded.
			Invoke("SwitchWeaponHERE",0.01f);
			
			
		}
	}
	
	void SwitchWeaponHERE() {
		if (gameManager) {
		// Looks up the object named Manager instead of using gameManager, which only decides the
		// branch.
		GameObject.Find("Manager").GetComponent<Manager_CS>().nextWeapon();
		}
		else {
			// Without a manager, the character always falls back to the normal weapon.
			SwitchWeapon(levelInfo.wepTypes.Normal);
		}
	}
	
	
}
