using UnityEngine;

/// <summary>
/// Back button: a tap or the Android Back key returns to MainMenu, or MainMenuBUY when bought is 1.
/// </summary>
public class buttonBackCountry : MonoBehaviour
{
    public OTSprite buttDown;
    Vector3 pos;
    Vector3 poc;

	public AudioClip soundDown;
	public AudioClip soundUp;
	// Use this for initialization
	void Start()
	{
		GetComponent<OTSprite>().onInput = OnInput;

		buttDown.visible = false;
		pos = transform.position;
		poc = Camera.main.transform.position;


	}
	bool didIN=false;

	void Update()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			// Back fades blapla to opaque white over 0.5 s, then fintw loads the menu.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				didIN = true;
				Debug.Log("FF");
				buttDown.visible = true;
				audio.clip = soundDown;
				audio.Play();
				didIN = false;
				if (fT)
				{
					OTTween tween = new OTTween(GameObject.Find("blapla").renderer.material, 0.5f, OTEasing.Linear).Tween("color", new Color(1f, 1f, 1f, 1f));
					tween.onTweenFinish = fintw;
					fT = false;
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

            // A tap skips the fade: it stores the target under emp and tolev and loads emptyScene
            // straight away.
            if (fT)
            {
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


                fT = false;
				audio.clip = soundUp;
				audio.Play();
            }
			Debug.Log("AAAA");
        }
    }
	/// <summary>
	/// fT is shared by tap and Back key, so whichever triggers first blocks the other.
	/// </summary>
	bool fT = true;
    private void fintw(OTTween tween)
    {
        // stage_sel is reset to 0 before the menu loads.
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
