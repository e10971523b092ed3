/*
 * Play button that starts the game once. When a mouse or touch press arrives, neither Quaravel
 * object is above local y -10, and no earlier tap was taken, it does the following: it shows the
 * pressed sprite, plays the down sound, fades the "Plane" material to opaque white, and fades the
 * main camera's volume to zero over 0.5 s. After 0.5 s, lod loads a level-select scene chosen by
 * the "bought" preference. Start must run first, because it wires OnInput and finds the Plane
 * transform.
 */
using UnityEngine;

public class pressPlay : MonoBehaviour {
	AsyncOperation async;
	
	Transform blurT;
	
	public OTSprite buttDown;
    public AudioClip soundDown = null;
    public AudioClip soundUp = null;
	
	bool firstTap = true;

    void Start()
    {
        gameObject.GetComponent<OTSprite>().onInput = OnInput;
        buttDown.visible = false;

        if (!gameObject.GetComponent<AudioSource>())
        {
            gameObject.AddComponent("AudioSource");
        }
        gameObject.GetComponent<OTSprite>().onDragEnd = onDragEnd;
		
		blurT = GameObject.Find("Plane").transform;
    }
    void onDragEnd(OTObject owner)
    {

        buttDown.visible = false;
    }

    void Update()
    {


    }
    public void OnInput(OTObject owner)
    {

		// Input is ignored while either Quaravel object sits above local y -10.
		if(GameObject.Find("QuaravelLeaderboards").transform.localPosition.y > -10 || GameObject.Find("QuaravelAchievements").transform.localPosition.y > -10)
		{
			return;
		}

		// firstTap is cleared after the first tap, so a second tap during the 0.5 s fade cannot start
		// another load.
		if(Input.GetMouseButtonDown(0) && firstTap)
		{
		    GameCenterSingleton _gcs = GameCenterSingleton.Instance;
			
            buttDown.visible = false;
            buttDown.visible = true;
            audio.clip = soundDown;
            audio.Play();
            
			new OTTween(blurT.renderer.material, 0.5f, OTEasing.Linear).Tween("color", new Color(1,1,1,1));
			new OTTween(GameObject.Find("Main Camera").audio, 0.5f, OTEasing.Linear).Tween("volume", 0);
			
			// The key is written only when its stored value differs, so later runs leave it
			// untouched.
			if(PlayerPrefs.GetInt("First Time", 0) != 752)
			{
				PlayerPrefs.SetInt("First Time", 752);
			}
			
			firstTap = false;
			
			// The delay matches the 0.5 s tweens, so the scene loads once both fades have
			// finished.
			Invoke("lod", 0.5f);
			
			Destroy(GameObject.Find("JoyTest").gameObject);
			
		}
				
	}
	
	void lod()
	{
		// Time is restored to normal speed before loading, so the next scene starts unfrozen
		// whatever value was left here.
		Time.timeScale = 1;
		if(PlayerPrefs.GetInt("bought", 0) == 1)
		{
			Application.LoadLevel("levelSelectBUY");
		}
		else
		{
			Application.LoadLevel("levelSelect");
		}
	}
	
	void fintw(OTTween tween)
	{
		new OTTween(blurT.renderer.material, 0.5f, OTEasing.Linear).Tween("color", new Color(0,0,0,0));
	}

	
}
