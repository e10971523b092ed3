/*
 * Runs one country button on the swipeable country-select screen. Start unlocks it from a
 * connection flag in PlayerPrefs, from every stored score of stages 1–10, or from a purchase
 * marker in the persistent store. Unlocking hides the lock, shows the pressed sprite and swaps the
 * background. OnInput plays the press sound and, on a release that the countrysel on the main
 * camera's diff does not mark as a swipe, saves countrysel.curpage as the chosen stage. It then
 * fades a sprite in and loads the next scene after half a second through lod.
 */
using UnityEngine;
using System;

public class countbut : MonoBehaviour
{
	private bool firstTap = true;
	/// <summary>
	/// Picks the unlock rule: 3 follows the connection flag, 4 needs every stage score, and every
	/// ID is also checked for a purchase marker. Only ID 0 keeps its star counter visible while
	/// locked.
	/// </summary>
	public int purchaseID = 0;
	public int countryID = 0;
	public bool unlocked = false;
	public OTSprite buttDown;
	public OTSprite background;
	public Texture unlockBG;
	countrysel countrySelect;
	PersistentStore localPersStore;
	bool allowedEntry = false;
	
	float aspectScale;

	public AudioClip soundDown;
	public AudioClip soundUp;
	/// <summary>
	/// Set by a press on this button and cleared by the accepted release, so a release whose press
	/// started elsewhere selects nothing.
	/// </summary>
	bool down;

	/// <summary>
	/// Lets outside code re-run the connection check, so the button unlocks in place without
	/// reloading the scene.
	/// </summary>
	public void finishedConnecting()
	{
		checkLebanon();
	}
	
	private void checkLebanon()
	{

		// Copies the connection flag into a separate unlock flag; nothing here ever clears that
		// unlock flag.
		if(PlayerPrefs.GetInt("ConnectedToQuaravel" , 0) == 1)
		{
			PlayerPrefs.SetInt("LebanonUnlocked", 1);
		}
		
		// The lookups expect sibling children named lock and Connect under the same parent.
		if(purchaseID == 3 && PlayerPrefs.GetInt("LebanonUnlocked", 0) == 1)
		{
			unlocked = true;
			buttDown.visible = true;
			transform.parent.FindChild("lock").gameObject.SetActive(false);
			background.image = unlockBG;
			transform.parent.FindChild("Connect").gameObject.SetActive(false);
		}
	}
	
	private void checkYemen()
	{
		if(purchaseID == 4)
		{
			bool unlockYemen = true;
			// Walks stages 1–10 and levels 1–12; any stored value below 1 makes stars negative and
			// keeps the button locked.
			for(int i = 1; i < 11; i++)
			{
				for(int j = 1; j < 13; j++)
				{
					String key = "SCORE_"+i+"_"+j;
					int stars = localPersStore.GetInt(key) - 1;
					if (stars < 0)
					{
						unlockYemen = false;
						break;
					}
				}
			}
			
			if(unlockYemen)
			{
				unlocked = true;
				buttDown.visible = true;
				transform.parent.FindChild("lock").gameObject.SetActive(false);
				background.image = unlockBG;
				transform.parent.FindChild("YemenConnect").gameObject.SetActive(false);
			}
		}
	}

	private void checkIAPPack()
	{
		// The marker counts only when the stored string equals its own key, e.g. purchaseID 2
		// needs the value Bought_Countries_2 under the key Bought_Countries_2.
		if(localPersStore.GetString("Bought_Countries_"+purchaseID) == "Bought_Countries_"+purchaseID)
		{
			unlocked = true;
			buttDown.visible = true;
			background.image = unlockBG;
			transform.parent.FindChild("lock").gameObject.SetActive(false);
			return;
		}
	}
	
	
	
	void Start()
	{
		localPersStore = PersistentStore.GetInstance("shibshib");

		
		// Screen aspect relative to 4:3: 1024x768 gives 1.0, while 1920x1080 gives 1.778 × 0.75 ≈
		// 1.333.
		aspectScale = (float)Screen.width/(float)Screen.height*768/1024;

		// The parent's second child is stretched in width only, so a factor of 1.333 makes it a
		// third wider on a 16:9 screen.
		GameObject balloon = transform.parent.GetChild(1).gameObject;
		balloon.GetComponent<OTSprite>().size = new Vector2(aspectScale*balloon.GetComponent<OTSprite>().size.x, balloon.GetComponent<OTSprite>().size.y);

		// Input arrives through the OTSprite callbacks: onInput goes to OnInput, and pointer exit
		// goes to onDragEnd.
		GetComponent<OTSprite>().onInput = OnInput;
		buttDown.visible = false;
		
		countrySelect = GameObject.Find ("Main Camera").GetComponent<countrysel> ();

		GetComponent<OTSprite>().onMouseExitOT = onDragEnd;

		//MUSIC
		// add audiosource component if it doesn't exist

		if(!GetComponent<AudioSource>())
		{
			// OnInput plays through audio, so an AudioSource is added when the object has none.
			gameObject.AddComponent<AudioSource>();
		}

		if(PlayerPrefs.GetInt("mSFX", 0) == 1){
			audio.volume = 0;
		}
		//MUSIC
		checkLebanon();
		// Each check can only set unlocked to true, so any one of them is enough; the star-counter
		// test below has to run after all three.
		checkYemen();

		Debug.Log(gameObject.name + " , " + purchaseID);
		Debug.Log("is unlocked : " + unlocked);
		checkIAPPack();
		
		// A locked button other than ID 0 hides its star counter.
		if(!unlocked && purchaseID != 0)
		{
			transform.parent.FindChild("NumberOfShibShibs").gameObject.SetActive(false);
		}


	}
	
int shakeCount;
Transform shakeTarget;
Vector3 tpos;
void playDaff(){
		string soundName="daff";
		OTSound s = new OTSound(soundName);
		s.Idle ();
		s.Volume(1);
		
		// The clone plays only when mSFX is not 1; the shake itself still runs on muted devices.
		if (PlayerPrefs.GetInt ("mSFX",0) != 1) {
			s.PlayClone();
		}
		

		string sname = "lock-"+GameObject.Find ("Main Camera").GetComponent<countrysel>().curpage;
		// The shake target is the parent's fourth child when there is one, otherwise the lock on
		// any page past the first.
		if(transform.parent.childCount > 3)
		{
			 shakeTarget =  transform.parent.GetChild(3);
		}
		else if(GameObject.Find ("Main Camera").GetComponent<countrysel>().curpage > 0)
		{
			shakeTarget = transform.parent.FindChild ("lock");
		}
		if (GameObject.Find ("Main Camera").GetComponent<countrysel>().curpage > 0)
		shake ();
	}
	
	/// <summary>
	/// Calls itself every 0.01 s, setting a random z angle within ±11 degrees; the 20th call stops,
	/// so 19 wobbles run before the rotation resets to zero.
	/// </summary>
	void shake(){
		
		shakeCount++;
		float amount = 2.5f;
		if (shakeCount<20){
			shakeTarget.localEulerAngles = new Vector3(shakeTarget.localEulerAngles.x, shakeTarget.localEulerAngles.y,0+UnityEngine.Random.Range(-11f, 11f));
			Invoke ("shake", 0.01f);
		}else{
			
			shakeCount = 0;
			shakeTarget.localEulerAngles = new Vector3(0,0,0);
			CancelInvoke("shake");
			
			
		}
	}

	/// <summary>
	/// Page 0 goes to the level select chosen by the bought flag. On other pages in the levelSelect
	/// scene, a locked button opens the store and records the scene it came from. In any other
	/// scene, the bought flag decides again whatever the lock state.
	/// </summary>
	private void lod()
	{

		if (countrySelect.curpage < 1) {
			if (PlayerPrefs.GetInt("bought",0) == 1) {
				Application.LoadLevelAsync ("levelSelect2BUY");
			}else{
				Application.LoadLevelAsync ("levelSelect2");
			}
		}else{
			if(Application.loadedLevelName =="levelSelect")
			{
				if(unlocked == false)
				{
					GameInstances.instance.comingFrom = Application.loadedLevelName;
					Application.LoadLevelAsync("NewStore");
				}
				else
				{
					Application.LoadLevelAsync ("levelSelect2");
				}
			}
			else
			{
				if (PlayerPrefs.GetInt("bought",0) == 1) {
					
					Application.LoadLevelAsync ("levelSelect2BUY");
				}else{
					Application.LoadLevelAsync ("levelSelect2");
				}
			}
	
		}
	}



	void fadeFinished(OTTween tween)
	{

	}
	
	

	
	/// <summary>
	/// Sets the stored flag to 1 for the name that matches val and then saves; a name that matches
	/// nothing only saves.
	/// </summary>
	void SaveEncryptedAchievement(string val)
	{
		string[] achievement_val_list = new string[]{
			"First ShibShib",
			"12 ShibShibs",
			"36 ShibShibs",
			"60 ShibShibs",
			"100 ShibShibs",
			"150 ShibShibs",
			"200 ShibShibs",
			"264 ShibShibs",
			"330 ShibShibs",
			"396 ShibShibs",
		};
		
		for(int i=0; i < achievement_val_list.Length; i++)
		{
			if(achievement_val_list[i] == val)
				localPersStore.Set(achievement_val_list[i], 1);
		}
		localPersStore.Save();
		return;
	}
	
	void checkAchievements(string nothing = "")
	{
		int[] totalStarsNeedToUnlock = new int[]{
			1,
			12,
			36,
			60,
			100,
			150,
			200,
			264,
			330,
			396};
		String[] achievement_val_list = new string[]{
			"First ShibShib",
			"12 ShibShibs",
			"36 ShibShibs",
			"60 ShibShibs",
			"100 ShibShibs",
			"150 ShibShibs",
			"200 ShibShibs",
			"264 ShibShibs",
			"330 ShibShibs",
			"396 ShibShibs",
		};
		
		int totalstars = 0;
		
		for(int i=1; i < 12; i++)
		{
			for(int j=1;j< 13;j++)
			{
				String key = "SCORE_"+i+"_"+j;
				if((localPersStore.GetInt(key) - 1) <= 0)
				{
					totalstars+= localPersStore.GetInt(key);
				}
				else
				{
					totalstars+=(localPersStore.GetInt(key) - 1);
				}
			}
		}
		
		// Every achievement whose stored flag is 1 is reported to the Android activity by its list
		// index, 0 through 9.
		for(int i=0; i < achievement_val_list.Length; i++)
		{
			if(localPersStore.GetInt(achievement_val_list[i])==1)
			{
				//do thing to report achievement	
				using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						using (AndroidJavaClass nativeClass = new AndroidJavaClass ("com.quaravel.shibshibwar.UnityPlayerNativeActivity"))
						nativeClass.CallStatic("awardQuaravelAchievement",i);
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs one second after the token request. It asks the Android side to sync, then submits the
	/// high-score total and the achievement flags.
	/// </summary>
	void SyncAchivements()
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using (AndroidJavaClass nativeClass = new AndroidJavaClass ("com.quaravel.shibshibwar.UnityPlayerNativeActivity"))
				nativeClass.CallStatic("SyncAchievements");
			}
		}

		calculateHighScoreTotal ();
		checkAchievements();
	}

	void calculateHighScoreTotal()
	{
		int total = 0;
		
		// Sums HIGH_SCORE_i_j for stages 1–11 and levels 1–12 (132 keys). A total of zero sends
		// nothing.
		for(int i=1; i < 12; i++)
		{
			for(int j=1;j< 13;j++)
			{
				String key = "HIGH_SCORE_"+i+"_"+j;
				total+= localPersStore.GetInt(key);
			}
		}
		if (total > 0) 
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					using (AndroidJavaClass nativeClass = new AndroidJavaClass ("com.quaravel.shibshibwar.UnityPlayerNativeActivity"))
					nativeClass.CallStatic("setQuaravelScore",total);
				}
			}
		}
	}

	void Update()
	{
		// Any release anywhere drops the pressed look of a locked button.
		if(Input.GetMouseButtonUp(0))
		{
			if(!unlocked)
				buttDown.visible = false;
		}
	}
	
	
	void onDragEnd(OTObject owner) 
	{
     	// Leaving the sprite also sets allow again and hides a locked pressed look.
     	countrySelect.allow = true;
		if(!unlocked)
			buttDown.visible = false;

	}

	public void OnInput(OTObject owner)
	{
		// Before the connection, a tap on ID 3 only requests a token and schedules the sync; it
		// never selects the page.
		if(purchaseID == 3 && PlayerPrefs.GetInt("ConnectedToQuaravel" , 0) == 0)
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					using (AndroidJavaClass nativeClass = new AndroidJavaClass ("com.quaravel.shibshibwar.UnityPlayerNativeActivity"))
					nativeClass.CallStatic("requesQuaraveltToken");
				}
			}
			
			this.Invoke("SyncAchivements" , 1);
			return;
		}
		else
		{
			// A locked ID 4 ignores taps completely, with no sound.
			if( purchaseID == 4 && unlocked == false)
			{
				return;
			}
			
		}

		
		if(Input.GetMouseButtonDown (0))
		{
			down = true;

			// Only unlocked buttons show the pressed look, but the down sound plays either way.
			if(unlocked == true)
			{
				buttDown.visible = true;
			}
			countrySelect.allow = false;
			
			audio.clip = soundDown;
			if (!allowedEntry) {

			}
			audio.Play();
			
		}
		else
		{
			
		}
		if(Input.GetMouseButtonUp (0))
		{
			if(unlocked == false)
				buttDown.visible = false;

			// diff is the held drag distance from countrysel in 1024-wide units. Releases past ±90
			// are swipes, and anything over +30 is also rejected, so diff 50 is refused while −50
			// is accepted.
			if(countrySelect.diff < -90 || countrySelect.diff > 90)
				return;
			
			if(!down)
				return;
			
			
			if(countrySelect.diff > 30)
				return;
			
			
			
			if (!allowedEntry) {

			}




			down = false;
			countrySelect.allow = true;
			if(unlocked == false)
				buttDown.visible = false;

			// stage_sel is read back by countrysel on Start to restore this page, and by
			// countshibs for its star label.
			GameInstances.instance.selectedCountry = countrySelect.curpage;
			PlayerPrefs.SetInt("stage_sel",countrySelect.curpage);
			// firstTap lets only one tap start the fade and the scene load, so a second tap cannot queue
			// another load.
			if(firstTap){firstTap = false;
				
				// A 0.5 s tween takes the blapla material's colour to opaque white. lod is invoked
				// after the same 0.5 s, so the load starts as the fade ends.
				OTTween tween = new OTTween(GameObject.Find ("blapla").renderer.material, 0.5f,OTEasing.Linear).Tween("color", new Color(1,1,1,1));
				Invoke("lod", 0.5f);
				
				tween.onTweenFinish = fadeFinished;
			}
			
		}else{}
		
		

	}
	
    
}
