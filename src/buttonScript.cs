/*
 * Menu button whose behaviour is chosen by boolean flags: a press opens a social page or the
 * credits scene, slides the achievements or leaderboard panel in, asks the native Android activity
 * for a token, alerts or data, or toggles music or sound-effect muting. Mute state persists in the
 * mMusic and mSFX prefs, and Start reads them back to re-apply volumes and sprite state. The
 * toggle records its state by pointing buttDown either at the separate pressed sprite or at this
 * sprite itself. A press on a playVid button arms pV and didMov, OnGUI starts the intro movie, and
 * OnApplicationPause decides on resume whether the intro achievement is earned.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class buttonScript : MonoBehaviour {
	/// <summary>
	/// Sprite shown while pressed; for music and SFX buttons it is also reassigned to this sprite
	/// itself to mark the muted state.
	/// </summary>
	public OTSprite buttDown;
	/// <summary>
	/// Holds the original pressed sprite, set in Start, so unmuting can point buttDown back at it.
	/// </summary>
	public OTSprite buttDownO;
	OTSprite me;
	public Texture conncted;
	public Texture connctedCheck;
	public Texture notConncted;
	public Texture notConnctedDown;
	GameObject quaravelA;
	GameObject quaravelL;
	GameObject check;
	float movieStartTime;
	WWW www = null;
	PersistentStore localPersStore;
	public bool playVid = false;
	public GUITexture aaa;
	
	public bool isFB = false;
	public bool isMail = false;
	public bool isGC = false;
	public bool isLB = false;
	public bool isQuaravel = false;
	
	public AudioClip soundDown;
	public AudioClip soundUp;


	bool didMov = false;
	mainMenuManager mm;
	public bool pV = false;
	public bool isMusic = false;
	public bool isSFX = false;
	public bool isTW = false;
	/// <summary>
	/// Main Camera music volume, read in Start before any muting and restored when music is
	/// unmuted.
	/// </summary>
	float oMusic;

	void playMusic() {
		GameObject.Find("Main Camera").audio.Play();
	}

	void Start(){
		localPersStore = PersistentStore.GetInstance("shibshib");
		check = GameObject.Find("fb3");
		quaravelA = GameObject.Find("QuaravelAchievements");
		quaravelL = GameObject.Find("QuaravelLeaderboards");
		// A ConnectedToQuaravel pref of 1 means connected; the default 0 keeps the image set in
		// the inspector.
		if (isQuaravel == true && PlayerPrefs.GetInt("ConnectedToQuaravel", 0) == 1) {
			GetComponent < OTSprite > ().image = conncted;
		}
		GetComponent<OTSprite>().onInput = OnInput;
		buttDown.visible = false;
		// Must run before the muted branches below reassign buttDown to this sprite, or the
		// pressed-sprite reference is lost and unmuting cannot restore it.
		buttDownO = buttDown;
		me = GetComponent<OTSprite>();
		GetComponent<OTSprite>().onExit = onDragEnd;

		// The audio shortcut used throughout needs an AudioSource on this object.
		if(!GetComponent<AudioSource>()){
			gameObject.AddComponent ("AudioSource");
		}
		if(PlayerPrefs.GetInt ("mSFX", 0) == 1) {
			audio.volume = 0;
		}
		// Read before the mute branch zeroes it, so oMusic holds the unmuted level.
		oMusic = GameObject.Find("Main Camera").audio.volume;
		if(isMusic){
			if(PlayerPrefs.GetInt ("mMusic", 0) == 1) {
				GameObject.Find("Main Camera").audio.volume = 0;
				if(GameObject.Find("Stage_Jordan_g")){
					GameObject.Find("Stage_Jordan_g").audio.volume = 0;
				}
				if(GameObject.Find("HUD")){
					GameObject.Find("HUD").audio.volume = 0;
				}
				// Same muted-state encoding as the toggle in OnInput: buttDown becomes this
				// sprite, and the original pressed sprite is shown instead.
				buttDown = GetComponent<OTSprite>();
				buttDown.visible = false;
				buttDownO.visible = true;
			}else{
				// Music starts one second after load, and only when it is not muted.
				Invoke("playMusic", 1);
			}
		}
		
		if(isSFX){
			if(PlayerPrefs.GetInt ("mSFX", 0) == 1) {
				// Only non-looping sources are silenced, and the Main Camera and amb objects are
				// skipped, so music and ambience keep their volume.
				foreach(AudioSource source in FindObjectsOfType(typeof(AudioSource)) as AudioSource[]){
					if(source.loop == false){
						if(source.transform.name != "Main Camera" && source.transform.name != "amb"){
							source.volume = 0;
						}
					}
				}
				buttDown = GetComponent<OTSprite>();
				buttDown.visible = false;
				buttDownO.visible = true;
			}
		}
	}
	
	void gotAlert(){
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")){
				AndroidJavaClass juc2 = new AndroidJavaClass ("com.quaravel.shibshibwar.UnityPlayerNativeActivity");
				juc2.CallStatic("requesQuaraveltToken");
			}
		}
	}
	
	
	/// <summary>
	/// Picks the connected or not-connected image from the pref; when connected it also shows the
	/// fb3 check sprite.
	/// </summary>
	void finishedConnecting(){
		if (isQuaravel == true && PlayerPrefs.GetInt("ConnectedToQuaravel", 0) == 1) {
			GetComponent < OTSprite > ().image = conncted;
			if(PlayerPrefs.GetInt("ConnectedToQuaravel", 0) == 1){
				check.GetComponent<OTSprite>().visible = true;
			}
		}else if (isQuaravel == true && PlayerPrefs.GetInt("ConnectedToQuaravel", 0) == 0) {
			GetComponent < OTSprite > ().image = notConncted;
		}
	}

	/// <summary>
	/// Slides the leaderboard panel out by playing its tween in reverse, and resets the tab sprites
	/// so the friends tab shows as selected.
	/// </summary>
	public void removeLeaders(){
		quaravelL.GetComponent<TweenPosition>().Play(false);
		GameObject.Find("GlobalButton").transform.GetChild(0).GetComponent<UISprite>().spriteName = "btn_global";
		GameObject.Find("FriendsButton").transform.GetChild(0).GetComponent<UISprite>().spriteName = "btn_friends_clicked";
		if(isLB){
			buttDown.visible = false;
		}
	}

	public void removeAchievements(){
		quaravelA.GetComponent<TweenPosition>().Play(false);
		if(isGC){
			buttDown.visible = false;
		}
	}

	void Update (){

	}
	
	protected IEnumerator CoroutinePlayMovie () {
		// CancelOnInput lets a tap end the movie; the follow-up on resume happens in
		// OnApplicationPause.
		Handheld.PlayFullScreenMovie ("Intro_blackTrans_1.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
		yield return new WaitForSeconds (2f);
	}

	void onDragEnd(OTObject owner){

	}

	/// <summary>
	/// On resume after a movie started from OnGUI, awards the "intro" achievement if more than 49
	/// seconds passed in MainMenu, or at once in MainMenuBUY.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		// Pausing is ignored; only a resume goes on.
		if (pauseStatus)
		{
			return;
		}


		if (!didMov) {
			return;
		}
		

		// Cleared first, so each armed movie is checked at most once.
		didMov = false;

		
		GameCenterSingleton instance = GameCenterSingleton.Instance;
		Debug.Log(Time.realtimeSinceStartup-movieStartTime);
		// Example: a movie started at 10 s and resumed at 70 s gives 60 > 49, so in MainMenu the
		// achievement counts; in MainMenuBUY any elapsed time counts.
		if ((Time.realtimeSinceStartup - movieStartTime > 49 && Application.loadedLevelName.Equals("MainMenu")) || Application.loadedLevelName.Equals("MainMenuBUY")) {
			// The pref is written even without authentication; the report goes out only for an
			// authenticated user whose achievement is not yet complete.
			PlayerPrefs.SetFloat("intro", 100.0f);
			if(instance.IsUserAuthenticated()){
				if(!instance.IsAchievementComplete("intro")){
					instance.ReportAchievementProgress("intro", 100.0f);
				}
			}
		}
	}


	void OnGUI(){

		// OnGUI can run several times per frame, so pV is cleared first to start the movie once
		// per press.
		if (playVid == true && pV == true) {
			pV = false;
			didMov = true;
			movieStartTime = Time.realtimeSinceStartup;
			buttDown.visible = false;

			StartCoroutine (CoroutinePlayMovie ());
		}
		
	}

	void Awake(){
	}

	void sta(){
	}


	void showL(){
		GameCenterSingleton instance = GameCenterSingleton.Instance;
		if(!instance.IsUserAuthenticated()) {
			Social.ShowLeaderboardUI();
		}else{
			Social.ShowLeaderboardUI();
		}
	}

	/// <summary>
	/// When authenticated, achievements are synced before the UI opens.
	/// </summary>
	void showA(){
		GameCenterSingleton instance = GameCenterSingleton.Instance;
		if(!instance.IsUserAuthenticated()) {
			Social.ShowAchievementsUI();
		}else{
			instance.SyncAchievements();
			Social.ShowAchievementsUI();
		}


	}
	public void OnInput(OTObject owner){
		// Input is ignored while either panel is slid in; a panel counts as open when its local y
		// is above -10.
		if(quaravelA.transform.localPosition.y > -10f || quaravelL.transform.localPosition.y > -10f){
			return;
		}

		// On release, the connect button shows the native network error when offline; when online
		// it requests a token and runs SyncAchivements one second later.
		if(Input.GetMouseButtonUp(0)) {
			if(isQuaravel){
				if(Application.internetReachability  == NetworkReachability.NotReachable){
					using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
						using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")){
							AndroidJavaClass juc = new AndroidJavaClass ("com.quaravel.shibshibwar.UnityPlayerNativeActivity");
							juc.CallStatic("ShowNetworkErrorMsg");
						}
					}
				}else{
					using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
						using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")){
							AndroidJavaClass juc2 = new AndroidJavaClass ("com.quaravel.shibshibwar.UnityPlayerNativeActivity");
							juc2.CallStatic("requesQuaraveltToken");
						}
					}
					Invoke ("SyncAchivements", 1f);
				}

				buttDown.visible = false;
			}
		}
		// Flags are tested in a fixed order, and the first one that returns wins; isQuaravel does
		// not return, so it falls through to the later checks.
		if(Input.GetMouseButtonDown(0)) {
			pV = true;
			buttDown.visible = false;
			audio.clip = soundUp;
			// Only playVid buttons arm didMov, while pV is set for every press.
			didMov = playVid;
			movieStartTime = Time.realtimeSinceStartup;
			if(isFB){
				audio.Play();
				Debug.Log("OFB");
				Application.OpenURL("http://www.facebook.com/examplestudio");
				return;
			}
			if(isMail){
				audio.Play();
				Debug.Log("OCR");
				Application.LoadLevel("credits");
				return;
			}
			if(isGC){
				// When connected, achievements slide in and the leaderboard slides out; otherwise
				// an offline device gets the network error and an online one gets the native
				// achievement prompt.
				if(PlayerPrefs.GetInt("ConnectedToQuaravel", 0) == 1){
					buttDown.visible = true;
					audio.Play ();
					quaravelA.GetComponent<TweenPosition>().Play(true);
					quaravelL.GetComponent<TweenPosition>().Play(false);
				}else{
					if(Application.internetReachability == NetworkReachability.NotReachable){
						using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
							using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")){
								AndroidJavaClass juc = new AndroidJavaClass ("com.quaravel.shibshibwar.UnityPlayerNativeActivity");
								juc.CallStatic("ShowNetworkErrorMsg");
							}
						}
					}else{
						using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
							using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")){
								AndroidJavaClass juc = new AndroidJavaClass ("com.quaravel.shibshibwar.UnityPlayerNativeActivity");
								juc.CallStatic("showAchivementAlert");
							}
						}
					}
				}
				return;
			}
			if(isQuaravel){
				if(PlayerPrefs.GetInt("ConnectedToQuaravel", 0) == 1){
					audio.Play();
					buttDown.visible = false;
					
				}else{
					audio.Play();
					
					buttDown.visible = true;
				}
			}
			if(isLB){

				// Empties the leaderboard table and resets its scroll and grid, then requests
				// leaderboards natively 0.7 s later while the panel slides in.
				if(PlayerPrefs.GetInt("ConnectedToQuaravel", 0) == 1){
					foreach(Transform child in GameObject.Find("Table").transform ){
						Destroy(child.gameObject);
					}
					GameObject.Find("Table").GetComponent<UIScrollView>().ResetPosition();
					GameObject.Find("Table").GetComponent<UIGrid>().repositionNow = true;
					
					Invoke("showLeaders", 0.7f);
					buttDown.visible = true;
					audio.Play ();
					quaravelL.GetComponent<TweenPosition>().Play(true);
					quaravelA.GetComponent<TweenPosition>().Play(false);
				}else{
					if(Application.internetReachability  == NetworkReachability.NotReachable){
						using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
							using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")){
								AndroidJavaClass juc = new AndroidJavaClass ("com.quaravel.shibshibwar.UnityPlayerNativeActivity");
								juc.CallStatic("ShowNetworkErrorMsg");
							}
						}
					}else{
						using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
							using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")){
								AndroidJavaClass juc = new AndroidJavaClass ("com.quaravel.shibshibwar.UnityPlayerNativeActivity");
								juc.CallStatic("showLeaderboardAlert");
							}
						}
					}
				}
				return;
			}
			if(isTW){
				audio.Play();
				Application.OpenURL("http://www.twitter.com/examplestudio");
				return;
			}
			// buttDown being this sprite means currently muted, so this branch mutes and the else
			// branch unmutes.
			if (buttDown != GetComponent<OTSprite> ()) {
				if(isMusic){
					Debug.Log ("MUTE MUSIC");
					// Persisting 1 makes Start re-apply the mute on the next scene load.
					PlayerPrefs.SetInt ("mMusic", 1);
					GameObject.Find("Main Camera").audio.volume = 0;
					if(GameObject.Find("Stage_Jordan_g")){
						GameObject.Find("Stage_Jordan_g").audio.volume = 0;
					}
					if(GameObject.Find("HUD")){
						GameObject.Find("HUD").audio.volume = 0;
					}
				}
				
				if(isSFX){
					Debug.Log ("MUTE SFX");
					PlayerPrefs.SetInt ("mSFX", 1);
					foreach(AudioSource source in FindObjectsOfType(typeof(AudioSource)) as AudioSource[]){
						
						Debug.Log(source.transform.name);
						if(source.loop == false){
							if(source.transform.name != "Main Camera" && source.transform.name != "amb"){
								source.volume = 0;
							}
						}
					}
				}
				// Marks the muted state: buttDown now refers to this hidden sprite, and the
				// original pressed sprite is shown.
				if(isSFX || isMusic){
					buttDown = GetComponent<OTSprite>();
					buttDown.visible = false;
					buttDownO.visible = true;
				}
			} else {
				if(isMusic){
					Debug.Log ("NORMAL MUSIC");
					PlayerPrefs.SetInt ("mMusic", 0);
					GameObject.Find("Main Camera").audio.volume = oMusic;
					playMusic();
					// The manager's ambient music is restarted only when a manager exists in the scene.
					if(GameObject.Find("Manager")){
						GameObject.Find("Manager").GetComponent<Manager_CS>().ambMusic();
					}
				}
				
				if(isSFX){
					PlayerPrefs.SetInt ("mSFX", 0);
					Debug.Log ("NORMAL SFX");
					foreach(AudioSource source in FindObjectsOfType(typeof(AudioSource)) as AudioSource[]){
						
						if(source.loop == false){
							if(source.transform.name != "Main Camera" && source.transform.name != "amb"){
								// Restored to full volume 1, not to any earlier per-source level.
								source.volume = 1;
							}
						}
					}
				}
				Debug.Log ("G");
				// Shows this sprite again, then points buttDown back at the original pressed
				// sprite and hides it, returning to the unmuted state.
				if(isSFX || isMusic){
					buttDown.visible = true;
					
					buttDown = buttDownO;
					buttDown.visible = false;
				}
				audio.Play();
			}
		}
	}
	void showLeaders(){
		
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")){
				AndroidJavaClass juc = new AndroidJavaClass ("com.quaravel.shibshibwar.UnityPlayerNativeActivity");
				juc.CallStatic("requestQuaravelPrivateLeaderboards");
			}
		}
	}


	void SyncAchivements(){
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")){
				AndroidJavaClass juc = new AndroidJavaClass ("com.quaravel.shibshibwar.UnityPlayerNativeActivity");
				juc.CallStatic("SyncAchievements");
			}
		}

		calculateHighScoreTotal();
		checkAchievements ();
	}

	void checkAchievements(string nothing = ""){
		// Parallel arrays: index x of a met threshold is passed to the native award call, so both
		// orders must match.
		int[] achievementTotals = new int[10]{1, 12 , 36 , 60 , 100 , 150 , 200 , 264, 330, 396};

		string[] achievementNames = new string[10]{ "First ShibShib","12 ShibShibs", "36 ShibShibs", "60 ShibShibs", "100 ShibShibs", "150 ShibShibs", "200 ShibShibs", "264 ShibShibs", "330 ShibShibs", "396 ShibShibs"};

		int total = 0;

		// Visits 11 × 12 = 132 keys, SCORE_1_1 through SCORE_11_12.
		for (int i = 1; i < 12; i++) {
			for (int j = 1; j < 13; j++) {
				string key = "SCORE_" + i + "_" + j;
				// A stored value v adds v when v ≤ 1 and v - 1 otherwise: 0 adds 0, 1 adds 1, 2
				// adds 1, 4 adds 3. The top threshold, 396, equals 132 keys each adding 3.
				if (localPersStore.GetInt(key) - 1 <= 0) {
					total += localPersStore.GetInt(key);
				} else {
					total += localPersStore.GetInt(key) - 1;
				}
			}
		}

		for (int x = 0; x < achievementNames.Length; x++) {
			// Awarded only when the total reaches the threshold and the store holds 1 under that
			// achievement's name; a total of 40 meets indexes 0 to 2.
			if (total >= achievementTotals [x] && localPersStore.GetInt(achievementNames [x]) == 1) {
				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
					using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")){
						AndroidJavaClass juc = new AndroidJavaClass ("com.quaravel.shibshibwar.UnityPlayerNativeActivity");
						juc.CallStatic("awardQuaravelAchievement",x);
					}
				}
			}
		}

	}

	void calculateHighScoreTotal() {
		int total = 0;
		
		for (int i = 1; i < 12; i++) {
			for (int j = 1; j < 13; j++) {
				string key = "HIGH_SCORE_" + i + "_" + j;
				
				// Sums the same 132-key grid of HIGH_SCORE_ values; a zero total sends nothing.
				total += localPersStore.GetInt(key);
			}
		}

		if (total > 0) {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
				using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity")){
					AndroidJavaClass juc = new AndroidJavaClass ("com.quaravel.shibshibwar.UnityPlayerNativeActivity");
					
					juc.CallStatic("setQuaravelScore",total);
				}
			}
		}
	}
	
}
