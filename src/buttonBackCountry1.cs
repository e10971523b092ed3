/*
 * Store-screen button with three roles, chosen by bNOW and bRESTORE. As a buy button, it recreates
 * the Samsung IAP agent and listener from Resources. As a restore button, a tap does nothing, and
 * it is removed on Android in "NewStore". Otherwise it is a back button that fades "blapla" to
 * white and then loads levelSelect or levelSelectBUY. The Android Back key always starts that
 * fade. When a StoreKitEventListener exists at start, it also hides "man_walk" on platforms other
 * than iPhone.
 */
using UnityEngine;

public class buttonBackCountry1 : MonoBehaviour
{
    public OTSprite buttDown;
    Vector3 pos;
    Vector3 cameraPos;
    Renderer man;
    public GameObject aaa;
	public AudioClip soundUp;
	public AudioClip soundDown;

    public bool bNOW = false;
    public bool bRESTORE = false;
	// Use this for initialization
	void Start()
	{
		// The return after Destroy skips the rest of the setup for the removed button.
		if (Application.platform == RuntimePlatform.Android && Application.loadedLevelName=="NewStore" && bRESTORE)
		{
			Destroy(gameObject);
			return;
		}
        if (GameObject.Find("StoreKitEventListener")){
		man =  GameObject.Find("man_walk").renderer;
		}

		GetComponent<OTSprite>().onInput = OnInput;

		buttDown.visible = false;
        pos = transform.position;
        cameraPos = Camera.main.transform.position;
        // Adds an AudioSource if missing, so the audio calls below have a source.
        if (!GetComponent<AudioSource>())
        {
            gameObject.AddComponent<AudioSource>();
        }
        if (PlayerPrefs.GetInt("mSFX", 0) == 1)
        {
            audio.volume = 0;
        }

	}
	bool FT = true;
	bool once=true;
	void Update()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			// Back ignores FT and may start several fades; once in fadeFinished keeps the level load to
			// one.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				OTTween tween = new OTTween(GameObject.Find("blapla").renderer.material, 0.5f, OTEasing.Linear).Tween("color", new Color(1f, 1f, 1f, 1f));
				tween.onTweenFinish = fadeFinished;
				FT = false;
			}
		}
		if (Application.platform != RuntimePlatform.IPhonePlayer && man!=null)
		{
			man.enabled = false;
		}
	}
    public void OnInput(OTObject owner)
    {

		// On release, only the plain back role shows the pressed sprite.
		if (Input.GetMouseButtonUp(0))
		{
            if (!bNOW && !bRESTORE)
            {
                buttDown.visible = true;
            }
			audio.clip = soundDown;
		}
		if (Input.GetMouseButtonDown(0))
        {
			audio.clip = soundDown;
			audio.Play();
			
        	// FT turns false after the first back-tap fade, which blocks repeat taps; buy taps
        	// leave it true.
        	if (FT)
            {
			if (bNOW)
			{
                Debug.Log("BUYSTUFFHERE");

				// Any earlier clones are destroyed first, so only one agent and one listener exist
				// after each buy tap.
				if(GameObject.Find("SamsungIAPAgent(Clone)"))
				{
					Destroy(GameObject.Find("SamsungIAPAgent(Clone)"));
				}
				if(GameObject.Find("SamsungIAPListener(Clone)"))
				{
					Destroy(GameObject.Find("SamsungIAPListener(Clone)"));
				}
				Instantiate(Resources.Load("SamsungIAPAgent"));
				Instantiate(Resources.Load("SamsungIAPListener"));
			}
            else{
			if (!bRESTORE)
			{
				OTTween tween = new OTTween(GameObject.Find("blapla").renderer.material, 0.5f, OTEasing.Linear).Tween("color", new Color(1f, 1f, 1f, 1f));
				tween.onTweenFinish = fadeFinished;
				FT = false;
			}
            }
			}
        }
      }

    private void fadeFinished(OTTween tween)
	{
		// once keeps the level load to a single call, even if several fades finish.
		if (once)
		{
			once = false;
			if (PlayerPrefs.GetInt("bought", 0) == 1)
			{
				Application.LoadLevel("levelSelectBUY");
			}
			else
			{
				Application.LoadLevel("levelSelect");
			}
		}
    }
}
