/*
 * Pause control for gameplay. A pause request can come from three places: a tap on the button, the
 * Android back key, or the app being suspended while the level runs at normal speed in throw mode.
 * Each request clears manager.externalPerm, sets the HUD's DO flag and sets pauseBlocked.
 * pullDownPause then activates the overlay, plays the sounds, adapts sizes for the screen, swaps
 * in music and SFX toggles, and fades the black backdrop to half alpha over 0.25 s. When that fade
 * finishes, fadeFinished schedules pause_TS, which freezes time and lifts the block. Start must
 * run first, because it finds the manager and the overlay children.
 */
using UnityEngine;

public class press_pause : MonoBehaviour {

    public OTSprite buttDown;


    OTSprite me;
    Manager_CS manager;
    bool goUp;

    /// <summary>
    /// Taken from realtimeSinceStartup, which keeps advancing while timeScale is 0.
    /// </summary>
    float pauseRealtime;

    public AudioClip soundDown = null;
    public AudioClip soundUp = null;
    // Use this for initialization
    public GameObject pauser;
    public GameObject pauser_back;
    public GameObject pauser_black;

    /// <summary>
    /// pauseBlocked blocks further pause requests from the moment one starts until pause_TS runs after the
    /// overlay tween, or allowPause after a refused one.
    /// </summary>
    bool pauseBlocked;
	
	public Transform ss;
	                            public bool isPaused = false;           
	/// <summary>
	/// Limits the Close shift and the 1.8x enlargement in pullDownPause to the first pause, since
	/// both multiply or offset current values instead of setting fixed ones.
	/// </summary>
	private bool once = true;

    void Start()
    {
        gameObject.GetComponent<OTSprite>().onInput = OnInput;
        buttDown.visible = false;
        me = GetComponent<OTSprite>();
        GetComponent<OTSprite>().onMouseExitOT = onDragEnd;
        manager = GameObject.Find("Manager").GetComponent<Manager_CS>();
        pauser_back = pauser.transform.FindChild("Pause Back").gameObject;
		
		// Compares the screen aspect with 4:3; for example, 1920x1080 gives 1.778 * 0.75 ≈ 1.333,
		// so the backdrop becomes about 1365 by 768.
		float widthScale = ((float)Screen.width / (float)Screen.height) * (768.0f/1024.0f);
		
        pauser_black = pauser.transform.FindChild("Back_Black-1").gameObject;
        pauser_black.GetComponent<OTSprite>().size = new Vector2(1024 * widthScale, 768);
        if (!gameObject.GetComponent<AudioSource>())
        {
            gameObject.AddComponent<AudioSource>();
        }
		
		// A ratio below 0.7 means wider than 10:7, as 16:9 (0.5625) is; such screens move the
		// button and stretch it 4x wide and 2x tall.
		if(((float)Screen.height / (float)Screen.width) < 0.7f)
		{
			transform.localPosition = new Vector3(-548.4509f,330.5277f,-879.6246f);
			transform.localScale = new Vector3(transform.localScale.x * 4f, transform.localScale.y * 2f, transform.localScale.z);
		}

    }
	
	void pressedBack()
	{
		// Uses the same guard as OnInput: a request is dropped while time is frozen or while an
		// earlier request is still in progress.
		if (Time.timeScale == 0 || pauseBlocked)
        {
            return;
        }
        manager.externalPerm = false;
        audio.clip = soundDown;
        pauseRealtime = Time.realtimeSinceStartup;

        // At the end of a level no overlay is shown, but DO and pauseBlocked are still set below.
        if (!GameObject.Find("Manager").GetComponent<Manager_CS>().isEnd)
        {
			
            pullDownPause();

        }
        GameObject.Find("HUD").GetComponent<hude_manager>().DO = true;
        pauseBlocked = true;
		
	}
	

    void Update()
    {
		
		
		// On Android the back key arrives as Escape and takes the same path as a tap.
		if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			pressedBack();
		}
		
        if (Time.timeScale == 1)
        {
            return;
        }

    }
    /// <summary>
    /// Registered as onMouseExitOT in Start, so moving off the button restores externalPerm and
    /// hides the pressed sprite.
    /// </summary>
    void onDragEnd(OTObject owner)
    {

        manager.externalPerm = true;
        buttDown.visible = false;
    }


    void OnApplicationPause(bool pauseStatus)
    {
        // Acts only when the app is going into the background, the level has not ended, time runs
        // at normal speed (above 0.9) and the manager is in throw mode.
        if ((pauseStatus) && (!GameObject.Find("Manager").GetComponent<Manager_CS>().isEnd && Time.timeScale > 0.9f) && GameObject.Find("Manager").GetComponent<Manager_CS>().inThrowMode == true)
        {
			
            if (manager)
                manager.externalPerm = false;
            buttDown.visible = false;
			
            if (audio)
                audio.clip = soundDown;

            pauseRealtime = Time.realtimeSinceStartup;

			
            // pauseRealtime above 0.5 s skips pausing within the first half second after startup.
            if (!GameObject.Find("Manager").GetComponent<Manager_CS>().isEnd && pauseRealtime > 0.5f)
            {


                pullDownPause();
            }
            GameObject.Find("HUD").GetComponent<hude_manager>().DO = true;
			
            pauseBlocked = true;
        }
    }
    public void OnInput(OTObject owner)
    {

        if (Time.timeScale == 0 || pauseBlocked)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            manager.externalPerm = false;
            buttDown.visible = false;

            audio.clip = soundDown;

            pauseRealtime = Time.realtimeSinceStartup;

            if (!GameObject.Find("Manager").GetComponent<Manager_CS>().isEnd)
            {


                pullDownPause();
            }
            GameObject.Find("HUD").GetComponent<hude_manager>().DO = true;
            pauseBlocked = true;

        }

    }

    void walkLoop2(OTTween tween)
    {
        Time.timeScale = 0;
    }

    /// <summary>
    /// Hooked to the backdrop fade's onTweenFinish; instead of freezing inside the tween callback,
    /// it defers the freeze to pause_TS by 0.005 s.
    /// </summary>
    void fadeFinished(OTTween tween)
    {
        Invoke("pause_TS", 0.005f);


    }

    /// <summary>
    /// Although invoked with delay 0, it runs after the calling request has returned, so it undoes
    /// the pauseBlocked = true that the caller sets after pullDownPause.
    /// </summary>
    void allowPause()
    {
        pauseBlocked = false;
    }

    /// <summary>
    /// Ends a request by lifting the block and freezing time together.
    /// </summary>
    void pause_TS()
    {
        pauseBlocked = false;
        Time.timeScale = 0;
    }
	
	/// <summary>
	/// Computes the diagonal in inches from the pixel size over dpi and counts 6 or more as a
	/// tablet; 1280x800 at 213 dpi gives about 6.0 by 3.76 in, a diagonal of about 7.1, so true. A
	/// reported dpi of 0 makes both sizes infinite, so the result is true.
	/// </summary>
	bool isTablet()
	{
		float widthInches = Screen.width/Screen.dpi;
		float heightInches = Screen.height/Screen.dpi; 
		double diagonal = Mathf.Sqrt(Mathf.Pow(widthInches,2) + Mathf.Pow(heightInches,2));
		if(diagonal >= 6)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
    /// <summary>
    /// Shows the pause overlay; fadeFinished then freezes time when the backdrop fade finishes.
    /// </summary>
    public void pullDownPause()
    {
		// Refuses only on that one level and only when time is already below normal speed;
		// everywhere else a request goes ahead even during slow motion.
		if(Time.timeScale < 1 && Application.loadedLevelName == "NELevel_11_12") // Prvi Level z Loop boomerang se ne pot. ustavit, drugace ne deluje. not even I know why :_(
		{
			// Refused: the caller's pauseBlocked is cleared again, so a later request can pause.
			Invoke("allowPause", 0);
			return;
		}
        // Starting at alpha 0 makes the 0.25 s fade below run from clear to 0.5.
        pauser_black.GetComponent<OTSprite>().alpha = 0;

        pauser.SetActive(true);
        audio.Play();
        pauser_back.audio.Play();
        isPaused = true;

        // The height is multiplied on every call, so successive pauses compound it: 768 becomes
        // 1152, then 1728.
        pauser_black.GetComponent<OTSprite>().size = new Vector2(pauser_black.GetComponent<OTSprite>().size.x, pauser_black.GetComponent<OTSprite>().size.y * 1.5f);

        #region Small and wide screens
		// Off Android, the enlargement depends on a wide aspect; on Android, on isTablet returning
		// false. Both branches share once, so it happens at most once either way.
		if(Application.platform != RuntimePlatform.Android)
		{
		    if (((float)Screen.height / (float)Screen.width) < 0.7f && once)
		    {
				once = false;
		        GameObject.Find("Close").GetComponent<OTSprite>().position = new Vector2(GameObject.Find("Close").GetComponent<OTSprite>().position.x, GameObject.Find("Close").GetComponent<OTSprite>().position.y - 0.15f);

		        // The 0.005 s tween applies the 1.8x size almost immediately.
		        new OTTween(pauser_back.GetComponent<OTSprite>(), 0.005f, OTEasing.Linear).Tween("size", new Vector2(pauser_back.GetComponent<OTSprite>().size.x * 1.8f, pauser_back.GetComponent<OTSprite>().size.y * 1.8f));

		    }
		}
		else
		{
			if(!isTablet() && once)
			{
				once = false;
				GameObject.Find("Close").GetComponent<OTSprite>().position = new Vector2(GameObject.Find("Close").GetComponent<OTSprite>().position.x, GameObject.Find("Close").GetComponent<OTSprite>().position.y - 0.15f);

		        new OTTween(pauser_back.GetComponent<OTSprite>(), 0.005f, OTEasing.Linear).Tween("size", new Vector2(pauser_back.GetComponent<OTSprite>().size.x * 1.8f, pauser_back.GetComponent<OTSprite>().size.y * 1.8f));
			}
		}
		#endregion

        // The guard works because Instantiate names the copy "SFX(Clone)", which exists after the
        // first swap.
        if (!GameObject.Find("SFX(Clone)"))
        {
            // Each prefab is first parented to its placeholder with localPosition zero to take its
            // spot, then reparented under Pause Back before the placeholder is destroyed.
            GameObject musicToggle = Instantiate(Resources.Load("Music")) as GameObject;
            musicToggle.transform.parent = GameObject.Find("Music").transform;

            musicToggle.transform.localPosition = Vector3.zero;

            musicToggle.transform.parent = GameObject.Find("Pause Back").transform;
            musicToggle.GetComponent<OTSprite>().size = new Vector2(0.225f, 0.0975f);

            Destroy(GameObject.Find("Music").gameObject);

            GameObject sfxToggle = Instantiate(Resources.Load("SFX")) as GameObject;
            sfxToggle.transform.parent = GameObject.Find("SFX").transform;

            sfxToggle.transform.localPosition = Vector3.zero;

            sfxToggle.transform.parent = GameObject.Find("Pause Back").transform;
            sfxToggle.GetComponent<OTSprite>().size = new Vector2(0.225f, 0.0975f);

            Destroy(GameObject.Find("SFX").gameObject);
        }
		
        OTTween fadeTween = new OTTween(pauser_black.GetComponent<OTSprite>(), 0.25f, OTEasing.Linear).Tween("alpha", 0.5f);

        // Dragging JoyTest is disabled while the overlay is up.
        GameObject.Find("JoyTest").GetComponent<OTSprite>().draggable = false;
        // Both x and y evaluate to 0 because every term is multiplied by 0; z reuses pauser_back's
        // world z as a local value.
        new OTTween(pauser_back.transform, 0.25f, OTEasing.Linear).Tween("localPosition", new Vector3(pauser_back.transform.parent.transform.parent.position.x * 0, 0 - (0 * (OT.view.zoom) * 512), pauser_back.transform.position.z));
        // The finish hook is attached right after the fade starts; it is what leads to the time
        // freeze.
        fadeTween.onTweenFinish = fadeFinished;


    }
}
