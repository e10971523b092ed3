/*
 * Sets up the end screen: it resets the view, fades the sprite in and stretches "background" to
 * the screen ratio. In the endScreen scene it also records the "finish" achievement. Update pins
 * the view each frame, and the first click fades everything out. One second later aa2 sets tolev
 * and emp and loads emptyScene.
 */
using UnityEngine;

public class endScreensc : MonoBehaviour {
	private bool once = true;
	// Use this for initialization
	void Start () {
		
		{
			OT.view.zoom = 0.0f;
			OT.view.position = Vector2.zero;	
			OTTween fadeTween = new OTTween(GetComponent<OTSprite>(), 0.5f, OTEasing.Linear);
			fadeTween.Tween("alpha", 1);
			float aspectScale = ( (float)Screen.width / (float)Screen.height ) * 768f / 1024f;
			if(PlayerPrefs.GetInt("mMusic",0) == 1)
			{
				GameObject.Find("Main Camera").audio.volume = 0f;
			}
			GameObject background = GameObject.Find("background");
			background.GetComponent<OTSprite>().size = new Vector2(aspectScale * background.GetComponent<OTSprite>().size.x, background.GetComponent<OTSprite>().size.y);
			// PlayerPrefs stores "finish" as 100 even when no user is signed in. Progress is
			// reported only for an authenticated user whose achievement is not yet complete.
			if(Application.loadedLevelName == "endScreen")
			{
					GameCenterSingleton gameCenter = GameCenterSingleton.Instance;
			string paramName = "finish";
			PlayerPrefs.SetFloat(paramName,100f);
			
			if (gameCenter.IsUserAuthenticated() && !gameCenter.IsAchievementComplete(paramName))
			{
				gameCenter.ReportAchievementProgress(paramName, 100f);
			}	
			}
		}
	}
	
	void startFadeOut()
	{
		OTTween fadeTween = new OTTween(GetComponent<OTSprite>(), 0.5f, OTEasing.Linear);
		fadeTween.Tween("alpha", 0);
		// The news1 and new2 sprites fade in 0.25 s, half the time of the main sprite.
		OTTween Tnews = new OTTween(GameObject.Find("news1").GetComponent<OTSprite>(), 0.25f, OTEasing.Linear);
		Tnews.Tween("alpha", 0);
		OTTween Tnews2 = new OTTween(GameObject.Find("new2").GetComponent<OTSprite>(), 0.25f, OTEasing.Linear);
		Tnews2.Tween("alpha", 0);
		// The 1 s delay lets all the fades finish before the scene changes.
		Invoke("aa2",1f);
	}
	
	
	void aa2()
	{
	
		// Both branches set tolev to "credits".
		if(PlayerPrefs.GetInt("bought") == 1)
		{
			PlayerPrefs.SetString("tolev","credits");	
		}
		else
		{
			PlayerPrefs.SetString("tolev","credits");	
		}
		// emp is the key that emps reads to choose the scene to load asynchronously. From NewStore
		// it is levelSelect, otherwise credits.
		if(Application.loadedLevelName == "NewStore")
		{
			PlayerPrefs.SetString("emp","levelSelect");	
		}
		else
		{
			PlayerPrefs.SetString("emp","credits");	
		}
		Application.LoadLevel("emptyScene");
	}
	// Update is called once per frame
	void Update () {
		// Zoom and position are forced back every frame, so the screen stays fixed whatever else
		// changes the view.
		if(OT.view.zoom != 0)
		{
		OT.view.zoom = 0.0f;
		}
		OT.view.position = Vector2.zero;
		// No alpha test here: a click counts at any time, but once makes it count a single time.
		if(Input.GetMouseButtonDown(0) && once)
		{
			
			once = false;
			CancelInvoke();
			startFadeOut();
		}
	}
}
