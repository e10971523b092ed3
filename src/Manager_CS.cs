using UnityEngine;

/// <summary>
/// The level's manager (the object "Manager"): keeps the score, hands the player the level's
/// weapons one at a time, moves the view, and ends the level, won when no alien is left, lost
/// when the weapons are spent and the last thrown one is gone.
/// </summary>
public class Manager_CS : MonoBehaviour {
	public bool externalPerm = true;
	public bool inThrowMode;
	public bool RTCONCE;
	public bool fTT;
	public float initZoom;
	public bool didStartSwipe;
	public bool didThrow;
	public bool isEnd;
	public OTTween zooms;
	public OTTween m1;
	public OTTween m2;
	// Shown when the level ends.
	public GameObject winScreen;
	public GameObject loseScreen;
	
	int points;
	int nextW;
	levelInfo info;
	BodyLogic body;
	PersistentStore localPersStore;
	
	void Start () {
		localPersStore = PersistentStore.GetInstance("shibshib");
		info = FindObjectOfType(typeof(levelInfo)) as levelInfo;
		body = FindObjectOfType(typeof(BodyLogic)) as BodyLogic;
		ambMusic();
		// Handed over once every Start has run, so levelInfo has laid out the weapon icons.
		Invoke("nextWeapon", 0);
	}
	
	void Update () {
		if(isEnd) { return; }
		if(GameObject.FindGameObjectsWithTag("alien").Length == 0) {
			endLevel(true);
		}
		else if(nextW > info.Weapons.Length) {
			// Spent: the joystick stops, as press_pause stops it, and the level is lost once no
			// thrown weapon is left.
			if(GameObject.Find("JoyTest")) {
				GameObject.Find("JoyTest").GetComponent<OTSprite>().draggable = false;
			}
			if(!inThrowMode && FindObjectsOfType(typeof(weaponScript)).Length == 0) {
				endLevel(false);
			}
		}
	}
	
	public void addPoints(int p) {
		points += p;
	}
	
	public int getPoints() {
		return points;
	}
	
	/// <summary>
	/// Hands over the next weapon and hides its icon; past the last one the weapons are spent.
	/// </summary>
	public void nextWeapon() {
		if(nextW < info.Weapons.Length) {
			body.SwitchWeapon(info.Weapons[nextW]);
			if(info.WeaponsSP != null && nextW < info.WeaponsSP.Length) {
				info.WeaponsSP[nextW].visible = false;
			}
		}
		nextW++;
	}
	
	void endLevel(bool won) {
		isEnd = true;
		inThrowMode = false;
		if(won) {
			int stars = 0;
			if(points >= info.scoreLev3) { stars = 3; }
			else if(points >= info.scoreLev2) { stars = 2; }
			else if(points >= info.scoreLev1) { stars = 1; }
			string level = (PlayerPrefs.GetInt("stage_sel")+1) + "_" + PlayerPrefs.GetInt("curlev");
			// Stored as stars + 1, so 1 marks a finished level without stars; neither value is
			// ever lowered.
			if(localPersStore.GetInt("SCORE_" + level) < stars + 1) {
				localPersStore.Set("SCORE_" + level, stars + 1);
			}
			if(localPersStore.GetInt("HIGH_SCORE_" + level) < points) {
				localPersStore.Set("HIGH_SCORE_" + level, points);
			}
			localPersStore.Save();
		}
		GameObject screen = won ? winScreen : loseScreen;
		if(screen) {
			screen.SetActive(true);
		}
	}
	
	/// <summary>
	/// The level's music: unless music is muted (mMusic 1), what the mute silenced (the HUD,
	/// "Stage_Jordan_g", the looping sources and the manager's own) plays again at full volume.
	/// </summary>
	public void ambMusic() {
		if(PlayerPrefs.GetInt("mMusic", 0) == 1) { return; }
		foreach(AudioSource source in FindObjectsOfType(typeof(AudioSource)) as AudioSource[]) {
			bool music = source == audio || source.name == "HUD" || source.name == "Stage_Jordan_g";
			if(music || source.loop) {
				source.volume = 1;
			}
			if(music && !source.isPlaying) {
				source.Play();
			}
		}
	}
	
	/// <summary>
	/// Zooms the view out to show a piece that left the screen.
	/// </summary>
	public void zoomOut() {
		if(zooms != null && zooms.isRunning) { return; }
		zooms = new OTTween(OT.view, 1f, OTEasing.StrongOut).Tween("zoom", -0.8f);
	}
	
	/// <summary>
	/// Eases the view back to where it was before the throw.
	/// </summary>
	void camMove2() {
		OT.view.movementTarget = null;
		m1 = new OTTween(OT.view, 1f, OTEasing.StrongInOut).Tween("zoom", initZoom);
		m2 = new OTTween(OT.view, 1f, OTEasing.StrongInOut).Tween("position", new Vector2(0, 0));
	}
	
	public void cancelall() {
		CancelInvoke();
		if(zooms != null) { zooms.Stop(); }
		if(m1 != null) { m1.Stop(); }
		if(m2 != null) { m2.Stop(); }
	}
	
	/// <summary>
	/// Wakes the level's sleeping pieces.
	/// </summary>
	public void giveRigid() {
		foreach(Rigidbody r in FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[]) {
			if(r.IsSleeping()) {
				r.WakeUp();
			}
		}
	}
}
