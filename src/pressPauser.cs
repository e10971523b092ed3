/*
 * A single button script whose role is chosen by its boolean flags: close pause, replay, level
 * select, next level, world or friends ranking tab, SFX or music mute, Quaravel login, or tweet.
 * Start hooks the sprite's input callback, takes the first child sprite as the pressed image,
 * makes sure an AudioSource exists and reapplies saved mute settings from PlayerPrefs. OnInput
 * runs on a left mouse press and tests the flags in a fixed order, then drives scene objects found
 * by name ("Manager", "JoyTest", "Pauser", "Back_Black-1") and loads scenes. Android calls go
 * through AndroidJavaClass for leaderboards, achievements, scores and tweets, with totals read
 * from the "shibshib" PersistentStore.
 */
using System.Security.Cryptography;
using UnityEngine;

public class pressPauser : MonoBehaviour {
	public bool isReplay;
	public bool isSelect;
	/// <summary>
	/// Defaults to true and is tested first in OnInput's chain, so every other role except the
	/// tweet button needs this cleared in the inspector.
	/// </summary>
	public bool isClose = true;
	public bool isWRanking;
	public bool isFRanking;
	public bool isNext;
	public bool isMusic;
	public bool isSFX;
	public bool isQuaravel;
	/// <summary>
	/// The sprite that gets hidden or shown as the pressed state; the mute toggles swap it between
	/// this object's own sprite and the child sprite.
	/// </summary>
	OTSprite buttDown;
	/// <summary>
	/// While false, OnInput ignores every press.
	/// </summary>
	public bool PERMIT=true;
	public bool isTW;
	/// <summary>
	/// Guards the next-level branch so repeated presses advance curlev only once.
	/// </summary>
	bool once=true;
	public AudioClip soundDown;
	public AudioClip soundUp;
	GameObject loadingChar;
	PersistentStore localPersStore;
	bool isPaused;
	public bool isGoingUp;
	/// <summary>
	/// Keeps the child sprite so the mute toggles can restore buttDown after pointing it at this
	/// object's own sprite.
	/// </summary>
	public OTSprite buttDownO;
	/// <summary>
	/// Scene name handed from the next-level branch to loadNextLevel.
	/// </summary>
	string levelToLoad;
	// Use this for initialization
	void Start () {
		loadingChar = GameObject.Find("LoadingChar");
		localPersStore = PersistentStore.GetInstance("shibshib");
		this.GetComponent<OTSprite>().onInput = OnInput;
		buttDown = transform.GetChild(0).GetComponent<OTSprite>();
		
		// The "FriendsRank" tab keeps its pressed image visible, so it starts as the selected tab;
		// every other button starts unpressed.
		if(this.gameObject.name != "FriendsRank") {
			buttDown.visible = false;	
		}
	buttDownO = buttDown;
		if(!this.gameObject.GetComponent<AudioSource>()) {
			this.gameObject.AddComponent<AudioSource>();	
		}
		
		// With SFX muted, this button's own click sound starts silent.
		if( PlayerPrefs.GetInt(("mSFX"),0) == 1) {
			this.audio.volume = 0;			
		}
		
		// Reapplies a saved SFX mute: one-shot (non-looping) sources go silent except those on
		// "Main Camera", "amb" and "HUD", and the button switches to its muted image by hiding its
		// own sprite and showing the child.
		if(isSFX && PlayerPrefs.GetInt(("mSFX"),0) == 1) {
			Debug.Log ("MUTE SFX");
			PlayerPrefs.SetInt(("mSFX"), 1);
			foreach (AudioSource audio in FindObjectsOfType(typeof (AudioSource)) as AudioSource[] )
			{
				if(!audio.loop) {
					if(audio.transform.name != "Main Camera" && audio.transform.name != "amb"&& audio.transform.name != "HUD") {
						audio.volume = 0;
					}
				}
			}
			
			buttDown = this.GetComponent<OTSprite>();
			buttDown.visible = false;
			buttDownO.visible = true;
			
		}
		// Reapplies a saved music mute: the optional "Stage_Jordan_g" source, the "HUD" source and
		// every looping source go silent.
		if(isMusic && PlayerPrefs.GetInt(("mMusic"),0) == 1) {
			Debug.Log ("MUTE Music");
			PlayerPrefs.SetInt(("mMusic"), 1);
			if(GameObject.Find("Stage_Jordan_g")) {
				GameObject.Find("Stage_Jordan_g").audio.volume = 0;		
			}
			GameObject.Find("HUD").audio.volume = 0;
			foreach (AudioSource audio in FindObjectsOfType(typeof (AudioSource)) as AudioSource[] )
			{
				if(audio.loop) {
						audio.volume = 0;
				}
			}
			
			buttDown = this.GetComponent<OTSprite>();
			buttDown.visible = false;
			buttDownO.visible = true;
			
		}
		
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	/// <summary>
	/// Called by the OTSprite input hook set in Start. On a left press it first re-enables
	/// Manager's externalPerm and JoyTest dragging and hides the pressed image, then runs the first
	/// matching branch: tweet (only at alpha 1), otherwise close, replay, world rank, friends rank,
	/// select, next, SFX, Quaravel, music.
	/// </summary>
	public void OnInput(OTObject owner)
	{
		
		if(!PERMIT) { return;}
		if(Input.GetMouseButtonDown(0)) {
			
		}
		if(Input.GetMouseButtonDown(0) ) {
			if(isWRanking || isFRanking)
			{
				// A ranking tab whose pressed image is already showing is the current tab, so a
				// second press does nothing.
				if(buttDown.visible){ return;}
			}
			if(GameObject.Find("Manager")) {
				GameObject.Find("Manager").GetComponent<Manager_CS>().externalPerm=true;
			}
			if(GameObject.Find("JoyTest")) {
				GameObject.Find("JoyTest").GetComponent<OTSprite>().draggable = true;
			}
			buttDown.visible = false;
			// The tweet button acts only at full alpha, which checkP sets after takeScreen; it
			// then needs Android and some network reachability.
			if(isTW && GetComponent<OTSprite>().alpha == 1) {
				if(Application.platform == RuntimePlatform.Android && Application.internetReachability != NetworkReachability.NotReachable) {
						var levelName = "";
						// levelName 
						if(PlayerPrefs.GetInt(("stage_sel"),0)+1 == 1) {
							levelName = "Jordan";	
						}if(PlayerPrefs.GetInt(("stage_sel"),0)+1 == 2) {
							levelName = "Lebanon";	
						}
						if(PlayerPrefs.GetInt(("stage_sel"),0)+1 == 3) {
							levelName = "Egypt";	
						}
						if(PlayerPrefs.GetInt(("stage_sel"),0)+1 == 4) {
							levelName = "Sudan";	
						}
						if(PlayerPrefs.GetInt(("stage_sel"),0)+1 == 5) {
							levelName = "Syria";	
						}
						if(PlayerPrefs.GetInt(("stage_sel"),0)+1 == 6) {
							levelName = "UAE";	
						}
						if(PlayerPrefs.GetInt(("stage_sel"),0)+1 == 7) {
							levelName = "Saudi Arabia";	
						}
						if(PlayerPrefs.GetInt(("stage_sel"),0)+1 == 8) {
							levelName = "Kuwait";	
						}
						if(PlayerPrefs.GetInt(("stage_sel"),0)+1 == 9) {
							levelName = "Morocco";	
						}
						if(PlayerPrefs.GetInt(("stage_sel"),0)+1 == 10) {
							levelName = "Yemen";	
						}
						
						levelName=""+levelName+"-"+PlayerPrefs.GetInt("curlev");
						// Same key format that calculateHighScoreTotal sums, read here as the best
						// score for the current level.
						var scoreKey = "HIGH_SCORE_"+(PlayerPrefs.GetInt(("stage_sel"),0)+1)+"_"+PlayerPrefs.GetInt("curlev");
					  
					  AndroidJavaClass jc = new AndroidJavaClass("com.mivirix.iab.IAB"); // classes IAB.jar
					  jc.CallStatic("showTweet", ("Check out my score in Level "+levelName+": " 
						+(GameObject.Find("Manager").GetComponent<Manager_CS>().getPoints())
						+" (Best: "+localPersStore.GetInt(scoreKey)+"). Play ShibShib War now!"));
				}
			}
			else { if(isClose) {
				// Resumes game time before sliding the pause panel away.
				Time.timeScale = 1;
				GameObject.Find("JoyTest").GetComponent<OTSprite>().draggable = true;
				GameObject pauser = GameObject.Find("Pauser");
				GameObject pauseBack = pauser.transform.FindChild("Pause Back").gameObject;
				Vector3 pauseBackPos = pauseBack.transform.position;
				Debug.Log (pauseBackPos.x);
				// Fades the black backdrop to transparent over 0.5 s while the pause panel moves
				// up; the targets use the panel's local x with its world y and z raised by 768 and
				// 1536.
				new OTTween(GameObject.Find("Back_Black-1").GetComponent<OTSprite>(),0.5f,OTEasing.Linear).Tween("alpha",0);
				new OTTween(pauseBack.transform,0.5f,OTEasing.Linear).Tween("localPosition",new Vector3(pauseBack.transform.localPosition.x,pauseBack.transform.position.y+768,pauseBack.transform.position.z));
				OTTween m1 = new OTTween(pauseBack.transform,0.5f,OTEasing.Linear)
				.Tween("localPosition",new Vector3(pauseBack.transform.localPosition.x,pauseBack.transform.position.y+1536,pauseBack.transform.position.z));
				isGoingUp=true;
			}
			else if(isReplay) {
				buttDown.visible = true;
				Time.timeScale = 1;
				// A negative zoom means the view is zoomed in; a black sprite four times the
				// screen size at depth -999 is put up before the zoom is reset to 0 and the scene
				// changes.
				if(OT.view.zoom < 0) {
					GameObject.Find("Back_Black-1").GetComponent<OTSprite>().alpha=1;
					GameObject.Find("Back_Black-1").GetComponent<OTSprite>().depth=-999;
					GameObject.Find("Back_Black-1").GetComponent<OTSprite>().size=new Vector2(Screen.width*4, Screen.height*4);
				}
				// Cancels pending Invokes here and on Manager and stops Manager's zoom tween so
				// nothing fires while the level reloads.
				CancelInvoke();
				GameObject.Find("Manager").GetComponent<Manager_CS>().CancelInvoke();
				if(GameObject.Find("Manager").GetComponent<Manager_CS>().zooms != null) { if(GameObject.Find("Manager").GetComponent<Manager_CS>().zooms.isRunning) {
					GameObject.Find("Manager").GetComponent<Manager_CS>().zooms.Stop();
		   		}}
				GameObject.Find("Manager").GetComponent<Manager_CS>().cancelall();
				OT.view.zoom = 0;
				reloadLevel();
				
			} else if(isWRanking) {
					
					// Clears the shared leaderboard grid before loading the other board;
					// repositionNow asks the UIGrid to lay out its children again.
					Transform usersGrid = GameObject.Find("winStuff").GetComponent<QuaravelWinScreen>().users.transform;
					foreach(Transform child in usersGrid) {
						Destroy(child.gameObject);
					}
					usersGrid.GetComponent<UIGrid>().repositionNow=true;
					
				GameObject otherTab = GameObject.Find("FriendsRank");
				// Slides the other tab to x -189.8191 and this one to -303 over 0.2 s, then swaps
				// the pressed images so only this tab shows as selected.
				new OTTween(otherTab.transform,0.2f,OTEasing.Linear).Tween("localPosition",new Vector3(-189.8191f,otherTab.transform.localPosition.y,otherTab.transform.localPosition.z));
				new OTTween(transform,0.2f,OTEasing.Linear).Tween("localPosition",new Vector3(-303f,transform.localPosition.y,transform.localPosition.z));
				otherTab.GetComponent<pressPauser>().buttDown.visible = false;
				this.buttDown.visible = true;
				loadingChar.SetActive(true);
				
				// The native leaderboard request waits 0.5 s, letting the tab slide and the
				// loading character appear first.
				Invoke("showGlobal",.50f);
			}
			
			else if(isFRanking) {
					
					Transform usersGrid = GameObject.Find("winStuff").GetComponent<QuaravelWinScreen>().users.transform;
					foreach(Transform child in usersGrid) {
						Destroy(child.gameObject);
					}
					usersGrid.GetComponent<UIGrid>().repositionNow=true;
				
				
				GameObject otherTab = GameObject.Find("WorldRank");
				new OTTween(otherTab.transform,0.2f,OTEasing.Linear).Tween("localPosition",new Vector3(-189.8191f,otherTab.transform.localPosition.y,otherTab.transform.localPosition.z));
				new OTTween(transform,0.2f,OTEasing.Linear).Tween("localPosition",new Vector3(-303f,transform.localPosition.y,transform.localPosition.z));
				otherTab.GetComponent<pressPauser>().buttDown.visible = false;
				this.buttDown.visible = true;
				loadingChar.SetActive(true);
				
				Invoke("showPrivate",.50f);
			} else if(isSelect) {
				buttDown.visible = true;
				if(OT.view.zoom < 0) {
					GameObject.Find("Back_Black-1").GetComponent<OTSprite>().alpha=1;
					GameObject.Find("Back_Black-1").GetComponent<OTSprite>().depth=-999;
					GameObject.Find("Back_Black-1").GetComponent<OTSprite>().size=new Vector2(Screen.width*4, Screen.height*4);
				}
				CancelInvoke();
				OT.view.zoom=0;
				if(GameObject.Find("Manager").GetComponent<Manager_CS>().m2 != null) { if(GameObject.Find("Manager").GetComponent<Manager_CS>().m2.isRunning) {
					GameObject.Find("Manager").GetComponent<Manager_CS>().m2.Stop();
				}}
				if(GameObject.Find("Manager").GetComponent<Manager_CS>().m1 != null) { if(GameObject.Find("Manager").GetComponent<Manager_CS>().m1.isRunning) {
					GameObject.Find("Manager").GetComponent<Manager_CS>().m1.Stop();
				}}
				GameObject.Find("Manager").GetComponent<Manager_CS>().cancelall();
				Time.timeScale = 1;
				Debug.Log ("OOPP");
				PlayerPrefs.SetString("emp","emptySceneLoading3");
				// Chooses the level select scene: the last level of stage 1 with a "Winner" object
				// and no purchase goes to "levelSelect2", web players and the OSX editor go to
				// "levelSelect", and other platforms pick the purchased or unpurchased select
				// scene by the "bought" flag.
				if(Application.loadedLevelName == "NELevel_1_12" && GameObject.Find("Winner") && PlayerPrefs.GetInt(("bought"),0) != 1) {
					PlayerPrefs.SetString("tolev","levelSelect2");	
				} else if(Application.platform == RuntimePlatform.WindowsWebPlayer 
							|| Application.platform == RuntimePlatform.OSXWebPlayer
							|| Application.platform == RuntimePlatform.OSXEditor) {
					PlayerPrefs.SetString("tolev","levelSelect");
				} else {
					if(PlayerPrefs.GetInt(("bought"),0) == 1) {	PlayerPrefs.SetString("tolev","levelSelect2BUY");	}
					else {PlayerPrefs.SetString("tolev","levelSelect2");		}
				}
				
				CancelInvoke();
				GameObject.Find("Manager").GetComponent<Manager_CS>().CancelInvoke();
				if(GameObject.Find("Manager").GetComponent<Manager_CS>().zooms != null) { if(GameObject.Find("Manager").GetComponent<Manager_CS>().zooms.isRunning) {
					GameObject.Find("Manager").GetComponent<Manager_CS>().zooms.Stop();
		   		}}
				GameObject.Find("Manager").GetComponent<Manager_CS>().cancelall();
				// Loads "emptyScene" after recording the loading scene under "emp" and the
				// destination under "tolev" in PlayerPrefs.
				Application.LoadLevel("emptyScene");
				
			}
			else if(isNext) {
				
				if(once) {
					audio.Play();
				once=false;
				buttDown.visible = true;
				Time.timeScale = 1;
				
				// Stages have 12 levels. Example: from curlev 12 the check is 13 <= 12, so
				// stage_sel advances and the stage select scene loads through "emptyScene" without
				// changing curlev.
				if(PlayerPrefs.GetInt(("curlev"),0)+1 <= 12) {
				} else {
					PlayerPrefs.SetInt(("stage_sel"),PlayerPrefs.GetInt(("stage_sel"),0)+1);
					PlayerPrefs.SetString("emp","emptySceneLoading3");
					PlayerPrefs.SetString("tolev","levelselect");
					Application.LoadLevel("emptyScene");
					return;
				}
				// Advances curlev first so saveString names the new level; from stage_sel 0 and
				// curlev 4 this gives "NELevel_1_5".
				PlayerPrefs.SetInt(("curlev"),PlayerPrefs.GetInt(("curlev"),0)+1);
				
				if(OT.view.zoom < 0) {
					GameObject.Find("Back_Black-1").GetComponent<OTSprite>().alpha=1;
					GameObject.Find("Back_Black-1").GetComponent<OTSprite>().depth=-999;
					GameObject.Find("Back_Black-1").GetComponent<OTSprite>().size=new Vector2(Screen.width*4, Screen.height*4);
				}
				OT.view.zoom=0;
				GameObject.Find("Manager").GetComponent<Manager_CS>().CancelInvoke();
				if(GameObject.Find("Manager").GetComponent<Manager_CS>().zooms != null) { if(GameObject.Find("Manager").GetComponent<Manager_CS>().zooms.isRunning) {
					GameObject.Find("Manager").GetComponent<Manager_CS>().zooms.Stop();
		   		}}
				string saveString;
				if(PlayerPrefs.GetInt(("stage_sel"),0)+1 == 1) {
					saveString = "NELevel_" + (PlayerPrefs.GetInt(("stage_sel"),0)+1).ToString()
					+"_" + PlayerPrefs.GetInt("curlev").ToString();
				} else {
					saveString = "NELevel_" + (PlayerPrefs.GetInt(("stage_sel"),0)+1).ToString()
					+"_" + PlayerPrefs.GetInt("curlev").ToString();	
				}
				Debug.Log (saveString);
				PlayerPrefs.SetString("emp","emptySceneLoading");
				PlayerPrefs.SetString("tolev",saveString);
				CancelInvoke();
				// Replaces the "emptySceneLoading" value set just above, so "emp" ends up holding
				// the level name.
				PlayerPrefs.SetString("emp",saveString);
				GameObject.Find("Manager").GetComponent<Manager_CS>().cancelall();
				levelToLoad = saveString;
				// Loads the level directly after stopping Manager's tweens.
				loadNextLevel();
			}
				
			} else if(isSFX) {
				// Toggles SFX mute. Muting silences the same one-shot sources as Start and shows
				// the child sprite. Unmuting restores volume 1, shows this object's sprite, points
				// buttDown back at the child, hides it and plays the click.
				if( PlayerPrefs.GetInt(("mSFX"),0) == 0) {
					Debug.Log ("MUTE SFX");
					PlayerPrefs.SetInt(("mSFX"), 1);
					foreach (AudioSource audio in FindObjectsOfType(typeof (AudioSource)) as AudioSource[] )
					{
						Debug.Log(audio.transform.name);
						if(!audio.loop) {
							if(audio.transform.name != "Main Camera" && audio.transform.name != "amb"&& audio.transform.name != "HUD") {
								audio.volume = 0;
							}
						}
					}
					
					buttDown = this.GetComponent<OTSprite>();
					buttDown.visible = false;
					buttDownO.visible = true;
				}
				else {
					PlayerPrefs.SetInt(("mSFX"), 0);
					Debug.Log ("NORMAL SFX");
					foreach (AudioSource audio in FindObjectsOfType(typeof (AudioSource)) as AudioSource[] )
					{
						if(!audio.loop) {
							if(audio.transform.name != "Main Camera" && audio.transform.name != "amb"&& audio.transform.name != "HUD") {
								audio.volume = 1;
							}
						}
					}
					buttDown.visible = true;	
					buttDown = buttDownO;
					buttDown.visible = false;
					audio.Play();
				}
			}
			else if(isQuaravel) {
				
				// Once "ConnectedToQuaravel" is 1, this button does nothing.
				if(PlayerPrefs.GetInt("ConnectedToQuaravel", 0) == 1) {
					return;
				}
				
				audio.clip = soundDown;
				audio.Play();
				
				using(var UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					using(var activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
						AndroidJavaClass jcc = new AndroidJavaClass("com.quaravel.shibshibwar.UnityPlayerNativeActivity");
						jcc.CallStatic("requesQuaraveltToken");
					}
				}
				// Achievement and score sync starts one second after the token request.
				Invoke("SyncAchivements",1);
				var eventParameters = "Quaravel button on score screen was clicked ";
				FlurryAgent.Instance.logEvent(eventParameters);
				
			}
			else if(isMusic) {
				// Toggles music mute. Muting silences the same sources as Start; unmuting does not
				// restore volumes here but calls Manager.ambMusic, then swaps the sprites back as
				// in the SFX toggle.
				if( PlayerPrefs.GetInt(("mMusic"),0) == 0) {
					Debug.Log ("MUTE mMusic");
					PlayerPrefs.SetInt(("mMusic"), 1);
					if(GameObject.Find("Stage_Jordan_g")) {
						GameObject.Find("Stage_Jordan_g").audio.volume = 0;		
					}
					GameObject.Find("HUD").audio.volume = 0;
					foreach (AudioSource audio in FindObjectsOfType(typeof (AudioSource)) as AudioSource[] )
					{
						if(audio.loop) {
								audio.volume = 0;
						}
					}
					
					buttDown = this.GetComponent<OTSprite>();
					buttDown.visible = false;
					buttDownO.visible = true;
				}
				else {
					PlayerPrefs.SetInt(("mMusic"), 0);
					Debug.Log ("NORMAL SFX");
					GameObject.Find("Manager").GetComponent<Manager_CS>().ambMusic();
					buttDown.visible = true;	
					buttDown = buttDownO;
					buttDown.visible = false;
				}
			}
		
		
		
	}

	}
	
	}
	
	/// <summary>
	/// Asks the native activity for the global leaderboard; called through Invoke from the world
	/// ranking branch.
	/// </summary>
	void showGlobal() {
		using(var UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using(var activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
				AndroidJavaClass jcc = new AndroidJavaClass("com.quaravel.shibshibwar.UnityPlayerNativeActivity");
						jcc.CallStatic("requestQuaravelGlobalLeaderboards");
			}
		}
	}
	/// <summary>
	/// Friends-tab counterpart of showGlobal, asking for the private leaderboard.
	/// </summary>
	void showPrivate() {
		using(var UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using(var activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
				AndroidJavaClass jcc = new AndroidJavaClass("com.quaravel.shibshibwar.UnityPlayerNativeActivity");
						jcc.CallStatic("requestQuaravelPrivateLeaderboards");
			}
		}
	}
	
	public void takeScreen2() {
		
	}
	
	/// <summary>
	/// checkP runs 1.5 s later and brings this button and "FB button(Clone)" to full alpha, which
	/// enables the tweet branch.
	/// </summary>
	public void takeScreen() {
		Invoke ("takeScreen2",0.50f);
		Invoke ("checkP",1.5f);
	}
		
		void checkP() {
			GetComponent<OTSprite>().alpha=1;
			GameObject.Find("FB button(Clone)").GetComponent<OTSprite>().alpha=1;
		}
		
		/// <summary>
		/// Stops Manager's m2 and m1 tweens if they are running and cancels its pending work before
		/// loading levelToLoad, which must already be set.
		/// </summary>
		void loadNextLevel() {
		if(GameObject.Find("Manager").GetComponent<Manager_CS>().m2 != null) { if(GameObject.Find("Manager").GetComponent<Manager_CS>().m2.isRunning) {
					GameObject.Find("Manager").GetComponent<Manager_CS>().m2.Stop();
				}}
				if(GameObject.Find("Manager").GetComponent<Manager_CS>().m1 != null){ if(GameObject.Find("Manager").GetComponent<Manager_CS>().m1.isRunning) {
					GameObject.Find("Manager").GetComponent<Manager_CS>().m1.Stop();
				}}
				GameObject.Find("Manager").GetComponent<Manager_CS>().cancelall();
			Application.LoadLevel(levelToLoad);
		}
		
		/// <summary>
		/// Same cleanup as loadNextLevel, then reloads the current scene by build index.
		/// </summary>
		void reloadLevel() {
		if(GameObject.Find("Manager").GetComponent<Manager_CS>().m2 != null) { if(GameObject.Find("Manager").GetComponent<Manager_CS>().m2.isRunning) {
					GameObject.Find("Manager").GetComponent<Manager_CS>().m2.Stop();
				}}
				if(GameObject.Find("Manager").GetComponent<Manager_CS>().m1 != null) { if(GameObject.Find("Manager").GetComponent<Manager_CS>().m1.isRunning) {
					GameObject.Find("Manager").GetComponent<Manager_CS>().m1.Stop();
				}}
				GameObject.Find("Manager").GetComponent<Manager_CS>().cancelall();
			Application.LoadLevel(Application.loadedLevel);
		}
		
	/// <summary>
	/// Same Manager cleanup without a scene load, and restores normal time scale.
	/// </summary>
	void ts1() {
		if(GameObject.Find("Manager").GetComponent<Manager_CS>().m2 != null) { if(GameObject.Find("Manager").GetComponent<Manager_CS>().m2.isRunning) {
					GameObject.Find("Manager").GetComponent<Manager_CS>().m2.Stop();
				}}
				if(GameObject.Find("Manager").GetComponent<Manager_CS>().m1 != null) {  if(GameObject.Find("Manager").GetComponent<Manager_CS>().m1.isRunning) {
					GameObject.Find("Manager").GetComponent<Manager_CS>().m1.Stop();
				}}
				GameObject.Find("Manager").GetComponent<Manager_CS>().cancelall();
				Time.timeScale = 1;
	}
	
	private void checkAchievements(string nothing="")
	{
		int[] achiArray = {1,12,36,60,100,150,200,264,330,396};
		string[] achiKeys = {"First ShibShib", "12 ShibShibs", "36 ShibShibs",
							"60 ShibShibs", "100 ShibShibs", "150 ShibShibs", "200 ShibShibs",
							"264 ShibShibs", "330 ShibShibs", "396 ShibShibs"};
		int total = 0;
		
		for(int i=1; i<12; i++)
		{
			for(int j=1; j<13; j++)
			{
				string key = "SCORE_" + i.ToString() + "_" + j.ToString();
				if((localPersStore.GetInt(key)-1) <= 0)
				{
					total += localPersStore.GetInt(key);
				}
				else
				{
					total += localPersStore.GetInt(key) - 1;	
				}
			}
		}
		
		// For each of the ten achievement keys stored as 1, awards the native achievement by its
		// zero-based index; "First ShibShib" is 0 and "396 ShibShibs" is 9.
		for(int i=0; i<achiKeys.Length; i++)
		{
			if(localPersStore.GetInt(achiKeys[i]) == 1)
			{
				using(var UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					using(var activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
						AndroidJavaClass jcc = new AndroidJavaClass("com.quaravel.shibshibwar.UnityPlayerNativeActivity");
									jcc.CallStatic("awardQuaravelAchievement", i);						
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Marks the achievement whose key equals val as earned (stored as 1, the value
	/// checkAchievements looks for). An unknown name changes nothing, but the store is still saved.
	/// </summary>
	void SaveEncryptedAchievement(string val)
	{
		string[] achiKeys = {"First ShibShib", "12 ShibShibs", "36 ShibShibs",
							"60 ShibShibs", "100 ShibShibs", "150 ShibShibs", "200 ShibShibs",
							"264 ShibShibs", "330 ShibShibs", "396 ShibShibs"};
		for(int i=0; i<achiKeys.Length; i++)
		{
			if(achiKeys[i] == val)
			{
				localPersStore.Set(achiKeys[i], 1);
			}
		}
		localPersStore.Save();
	}
	
	/// <summary>
	/// Native sync first, then the score total and the achievement awards.
	/// </summary>
	void SyncAchivements()
	{
		using(var UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using(var activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
						AndroidJavaClass jcc = new AndroidJavaClass("com.quaravel.shibshibwar.UnityPlayerNativeActivity");
								jcc.CallStatic("SyncAchievements");
			}
		}
		
		calculateHighScoreTotal();
		checkAchievements();
	}
	
	void calculateHighScoreTotal()
	{
		int total = 0;
		// Sums HIGH_SCORE_i_j over stages 1..11 and levels 1..12, 132 keys. Example: three levels
		// with scores 100, 50 and 0 give 150.
		for(int i=1; i<12; i++)
		{
			for(int j=1; j<13; j++)
			{
				string key = "HIGH_SCORE_" + i.ToString() + "_" + j.ToString();
				total += localPersStore.GetInt(key);
			}
		}
		
		// A zero total is never sent as the score.
		if(total > 0) {
									using(var UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
										using(var activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) {
											AndroidJavaClass jcc = new AndroidJavaClass("com.quaravel.shibshibwar.UnityPlayerNativeActivity");
														jcc.CallStatic("setQuaravelScore", total);
										}
									}
		}
	}
}
