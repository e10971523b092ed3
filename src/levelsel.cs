/*
 * Prepares the level select scene. It mutes the soundDD music when mMusic is 1 and mutes
 * non-looping effect sources when mSFX is 1. It stretches jordan_back to the screen ratio and
 * gives it the texture for the selected stage. On stage conditions and random draws it calls the
 * Android native showRateUs. FixedUpdate pins the zoom at 0 and the camera at (0, 0, -1000) every
 * physics step.
 */
using UnityEngine;

public class levelsel : MonoBehaviour {
	public Texture2D[] levs;
	PersistentStore localPersStore;
	// Use this for initialization
	void Awake() {
		// The mute runs only when some object is tagged Respawn; soundDD is then found by name.
		if(PlayerPrefs.GetInt("mMusic",0) == 1 && GameObject.FindGameObjectsWithTag("Respawn").Length > 0)
		{
			GameObject.Find("soundDD").audio.volume = 0f;
		}
				if(PlayerPrefs.GetInt("mMusic",0) == 1 && GameObject.FindGameObjectsWithTag("Respawn").Length > 0)
		{
			GameObject.Find("soundDD").audio.volume = 0f;
		}
	}
	
	void Start () {
		localPersStore = PersistentStore.GetInstance("shibshib");	
		
		AndroidJavaClass jc = new AndroidJavaClass("com.mivirix.iab.IAB");
		float aspectScale = ( (float)Screen.width / (float)Screen.height ) * 768f / 1024f;
		GameObject background = GameObject.Find("jordan_back");
		background.GetComponent<OTSprite>().size = new Vector2(aspectScale * background.GetComponent<OTSprite>().size.x,background.GetComponent<OTSprite>().size.y);
	
	if(PlayerPrefs.GetInt("mMusic",0) == 1)
    {
		GameObject.Find("soundDD").audio.volume = 0f;
    }
	if(PlayerPrefs.GetInt("mSFX",0) == 1)
    {
		// Sources that loop, or that sit on Main Camera or amb, keep their volume.
		AudioSource[] objects = FindObjectsOfType( typeof(AudioSource) ) as AudioSource[];
	    foreach( AudioSource source in objects )
	    {
	    	if(source.loop == false && source.transform.name != "Main Camera" && source.transform.name != "amb")
			{
			source.volume = 0f;
			}
	    }
    }
	
	int stage = PlayerPrefs.GetInt("stage_sel");
	// For stage 0, stars are summed over keys SCORE_1_1 to SCORE_1_12. Each stored value counts
	// minus one, and negative results are skipped. A stored 3 adds 2, and a stored 0 adds nothing.
	if(stage == 0)
	{
		int totalStars = 0;
		for(int i = 0;i <= 0;i++)
		{
			for(int d = 1;d <= 12;d++)
			{
				string key = "SCORE_" + (i + 1).ToString() + "_" + d.ToString();
				int stars = localPersStore.GetInt(key) - 1;
				if(stars >= 0)
				{
				totalStars += stars;
				}
			}
		}
		// Past 5 stars, the prompt shows only when not bought, ALLOWRATE is 1 and the first draw
		// is 0.75 or more. That is a 25% chance.
		if(totalStars > 5)
		{
		if(Random.Range(0f,1f) < 0.75f && PlayerPrefs.GetInt("bought",0) != 1)
		{
		}
		else
		{
			if(PlayerPrefs.GetInt("bought",0) != 1 && PlayerPrefs.GetInt("ALLOWRATE",0) == 1)
			{
			if(Random.Range(0f,1f) < 1.35f)
			{
				using(AndroidJavaClass jc2 = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using(AndroidJavaObject jo = jc2.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						AndroidJavaClass pluginClass =new AndroidJavaClass("com.quaravel.shibshibwar.UnityPlayerNativeActivity");   
						pluginClass.CallStatic("showRateUs");	
					}
				}
			}
			}
		
		}
		}
	}
	else if(Random.Range(0f,1f) < 0.35f)
	{
		// Any other stage has a 35% chance to store RATEME as stage + 1 and to prompt when
		// ALLOWRATE is 1.
		PlayerPrefs.SetInt("RATEME",stage + 1);
		if(PlayerPrefs.GetInt("ALLOWRATE",0) == 1)
		{
			using(AndroidJavaClass jc2 = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject jo = jc2.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					AndroidJavaClass pluginClass =new AndroidJavaClass("com.quaravel.shibshibwar.UnityPlayerNativeActivity");   
					pluginClass.CallStatic("showRateUs");	
				}
			}
		}
	}
	// levs needs an entry for every stage_sel value, since it is indexed directly.
	GameObject.Find("jordan_back").GetComponent<OTSprite>().texture = levs[stage];
	}
	
	public void gotoNOT(string aa)
	{
	// Clearing ALLOWRATE turns off later rate prompts from Start.
	PlayerPrefs.SetInt("ALLOWRATE",0);	
	}
	public void gotoBUY(string aa)
	{
	Application.LoadLevel("BUYScreen");
	}
	
	void gotoL(string aa)
	{
		
		AndroidJavaClass jc = new AndroidJavaClass("com.mivirix.iab.IAB");
	}
	
	
	/// <summary>
	/// Setting the zoom to 1 and then to 0 ends at 0; the camera is reset each physics step.
	/// </summary>
	void FixedUpdate () {
		OT.view.zoom = 1f;
		OT.view.zoom = 0f;
		GameObject.Find("Main Camera").transform.position = new Vector3(0f,0f,-1000f);
		if(PlayerPrefs.GetInt("mMusic",0) == 1  && GameObject.FindGameObjectsWithTag("Respawn").Length > 0)
		{
			GameObject.Find("soundDD").audio.volume = 0f;
		}
	}
}
