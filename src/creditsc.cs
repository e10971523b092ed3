/*
 * Runs a chain of credit slides named sc1 to sc5. Only sc1 starts on its own: it fades in over 0.5
 * s and calls aa after 3 s. aa fades the slide out and calls aa2 0.5 s later. aa2 starts the next
 * slide through dost and then destroys the current one. The last slide, sc5, writes the emp and
 * tolev keys to PlayerPrefs, records the "credits" achievement and loads emptyScene.
 */
using UnityEngine;

public class creditsc : MonoBehaviour {
	private bool once = true;
	// Use this for initialization
	void Start () {
		// The other slides stay hidden until the previous slide calls dost on them.
		if(name == "sc1")
		{
			if(PlayerPrefs.GetInt("mMusic",0) == 1)
			{
				GameObject.Find("Main Camera").audio.volume = 0f;
			}
			OTTween fadeTween = new OTTween(GetComponent<OTSprite>(), 0.5f, OTEasing.Linear);
			fadeTween.Tween("alpha", 1);
			Invoke("aa",3f);

		}

		// At 1024x768 this gives 1.333 × 0.75 = 1.0, so 4:3 screens keep their size.
		float xScale = ( (float)Screen.width / (float)Screen.height ) * 768f / 1024f;
		float yScale = 1f;

		// A 1136x640 screen gives 640/1136 ≈ 0.56, below 0.65, so both axes shrink to 0.8 and the
		// ratio-based x scale is dropped.
		if(Screen.height / (1f*Screen.width) < 0.65f)
		{
			xScale = 0.8f;
			yScale = 0.8f;
		}
		else
		{
			xScale = ( (float)Screen.width / (float)Screen.height ) * 768f / 1024f;
			OT.view.alwaysPixelPerfect = false;
		}
		
		GameObject slide = this.gameObject;
		slide.GetComponent<OTSprite>().size = new Vector2(xScale * slide.GetComponent<OTSprite>().size.x,yScale * slide.GetComponent<OTSprite>().size.y);
	}
	void aa2()
	{
		if(name == "sc1")
		{
			GameObject.Find("sc2").GetComponent<creditsc>().dost();
		}
		else if(name == "sc2")
		{
			GameObject.Find("sc3").GetComponent<creditsc>().dost();
		}
		else if(name == "sc3")
		{
			GameObject.Find("sc4").GetComponent<creditsc>().dost();
		}
		else if(name == "sc4")
		{
			GameObject.Find("sc5").GetComponent<creditsc>().dost();
		}

		// When the bought flag is 1, tolev becomes MainMenuBUY instead of MainMenu.
		if(name == "sc5")
		{
			PlayerPrefs.SetString("emp","emptySceneLoading3");
			if(PlayerPrefs.GetInt("bought") == 1)
			{
				PlayerPrefs.SetString("tolev","MainMenuBUY");	
			}
			else
			{
				PlayerPrefs.SetString("tolev","MainMenu");	
			}
			
				GameCenterSingleton gameCenter = GameCenterSingleton.Instance;
			
			string paramName = "credits";
			
			PlayerPrefs.SetFloat(paramName,100f);
			if (gameCenter.IsUserAuthenticated() && !gameCenter.IsAchievementComplete(paramName))
			{
				gameCenter.ReportAchievementProgress(paramName, 100f);
			
			}
			
			
			Application.LoadLevel("emptyScene");	
		}
		// The next slide is looked up by name and started before this object goes away.
		Destroy(this.gameObject);
	}
	void aa()
	{
		CancelInvoke("aa");
		OTTween fadeTween = new OTTween(GetComponent<OTSprite>(), 0.5f, OTEasing.Linear);
		fadeTween.Tween("alpha", 0);
		Invoke("aa2",0.5f);
	}
	// Update is called once per frame
	void Update () {
	
		// The alpha test ignores clicks while the slide is still fading in, and once stops a
		// second click from skipping twice.
		if(Input.GetMouseButtonDown(0) && once &&  GetComponent<OTSprite>().alpha > 0.95f)
		{
			once = false;
			// Clears the pending 3 s call to aa so the fade-out starts only once.
			CancelInvoke();
			aa();
		}
	}

	public void dost()
	{
	OTTween fadeTween = new OTTween(GetComponent<OTSprite>(), 0.5f, OTEasing.Linear);
		fadeTween.Tween("alpha", 1);
		Invoke("aa",3f);		
	}
}
