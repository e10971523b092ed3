/*
 * Back button that returns to the main menu, or to "MainMenuBUY" when bought is 1. A tap shows the
 * pressed sprite, writes the target scene names to "emp" and "tolev", reports the "credits"
 * achievement and loads "emptyScene". On Android the Back key instead fades "blapla" to white, and
 * fadeFinished resets stage_sel and loads the menu. canLeave lets only the first trigger leave.
 */
using UnityEngine;

public class buttonBackCountry : MonoBehaviour
{
    public OTSprite buttDown;
    Vector3 pos;
    Vector3 cameraPos;

	public AudioClip soundDown;
	public AudioClip soundUp;
	// Use this for initialization
	void Start()
	{
		// Registers OnInput as the Orthello input callback for this sprite.
		GetComponent<OTSprite>().onInput = OnInput;

		buttDown.visible = false;
		pos = transform.position;
		cameraPos = Camera.main.transform.position;


	}
	bool didIN=false;

	void Update()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			// Back fades blapla to opaque white over 0.5 s, then fadeFinished loads the menu.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				didIN = true;
				Debug.Log("FF");
				buttDown.visible = true;
				audio.clip = soundDown;
				audio.Play();
				didIN = false;
				if (canLeave)
				{
					OTTween tween = new OTTween(GameObject.Find("blapla").renderer.material, 0.5f, OTEasing.Linear).Tween("color", new Color(1f, 1f, 1f, 1f));
					tween.onTweenFinish = fadeFinished;
					canLeave = false;
				audio.clip = soundUp;
				audio.Play();
				}
				Debug.Log("AAAA");
			}

		}

	}
    public void OnInput(OTObject owner)
    {

		if (Input.GetMouseButtonDown(0))
        {
			didIN = true;
			Debug.Log("FF");
			buttDown.visible = true;

			audio.clip = soundDown;
			audio.Play();
		}
		if (Input.GetMouseButtonDown(0))
        {
            didIN = true;
			Debug.Log("FF");
			buttDown.visible = true;

			audio.clip = soundDown;
			audio.Play();
			didIN = false;

            if (canLeave)
            {
				// Both keys are written before the level load so that they are already set when
				// "emptyScene" starts.
				PlayerPrefs.SetString("emp", "emptySceneLoading3");
                if (PlayerPrefs.GetInt("bought", 0) == 1)
                {
                    PlayerPrefs.SetString("tolev", "MainMenuBUY");
                }
                else
                {
                    PlayerPrefs.SetString("tolev", "MainMenu");
                }
				GameCenterSingleton gcs = GameCenterSingleton.Instance;
				PlayerPrefs.SetFloat("credits",100);
				if (gcs.IsUserAuthenticated() && !gcs.IsAchievementComplete("credits")) {
					gcs.ReportAchievementProgress("credits", 100.0f);
				}
				Application.LoadLevel("emptyScene");


                // canLeave is cleared once the load has been requested, so later taps only play
                // sounds.
                canLeave = false;
				audio.clip = soundUp;
				audio.Play();
            }
			Debug.Log("AAAA");
        }
    }
	/// <summary>
	/// canLeave is shared by tap and Back key, so whichever triggers first blocks the other.
	/// </summary>
	bool canLeave = true;
    private void fadeFinished(OTTween tween)
    {
        // stage_sel is reset only on the Back-key path; the tap path leaves it unchanged.
        PlayerPrefs.SetInt("stage_sel", 0);
        if (PlayerPrefs.GetInt("bought", 0) == 1)
        {
            Application.LoadLevel("MainMenuBUY");
        }
        else
        {
            Application.LoadLevel("MainMenu");
        }
    }
}
