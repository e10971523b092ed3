using UnityEngine;
using System.Collections;

public class playm2 : MonoBehaviour {
	
	
	GameObject ddObject;
	
	bool ddWasHidden = false;
	void Awake()
	{
		ddObject = GameObject.Find("dd");
	}
	
	bool loadStarted = false;
	// Update is called once per frame
	void Update () {
	
		// Loads the menu only after dd has gone invisible and become visible again, and loadStarted keeps
		// it to a single load.
		if(ddObject.renderer.isVisible && ddWasHidden==true && loadStarted==false)
		{
			loadStarted=true;
			// A stored bought flag of 1 selects the MainMenuBUY scene.
			if(PlayerPrefs.GetInt("bought",0)==1)
			{
			
				Application.LoadLevelAsync("MainMenuBUY");
				
			}
			else
			{
				
				Application.LoadLevelAsync("MainMenu");
			}
			
		}
		
		if(ddObject.renderer.isVisible == false)
		{
		
			ddWasHidden = true;
		}
		
	}
	
	
	    protected IEnumerator CoroutinePlayMovie() {
        // CancelOnInput lets a tap skip the intro.
        Handheld.PlayFullScreenMovie ("Intro_blackTrans_1.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        yield return new WaitForSeconds(2.0f);
    }
	
    void Start() {
		
		StartCoroutine(CoroutinePlayMovie());
			
    }
}
