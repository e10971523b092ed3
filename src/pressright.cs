/*
 * Toggle button for a social menu that works like press_left. Each accepted tap flips open. Over
 * 0.3 s, fb slides left by 100, gc rises by 200 and lb rises by 100 from rest positions captured
 * in Start, and closing sends them back. Opening also shows "fb3" when ConnectedToQuaravel is 1,
 * and closing hides it. Taps are ignored while either Quaravel object is above local y -10, and
 * Start must run before any input.
 */
using UnityEngine;

public class pressright : MonoBehaviour {
	
	GameObject quaravelA;
	GameObject quaravelL;
    void Start()
    {
        gameObject.GetComponent<OTSprite>().onInput = OnInput;
		quaravelA = GameObject.Find("QuaravelAchievements");
		quaravelL = GameObject.Find("QuaravelLeaderboards");
		
        fb = GameObject.Find("fb").GetComponent<OTSprite>();
		gc = GameObject.Find("GC").GetComponent<OTSprite>();
		lb = GameObject.Find("LB").GetComponent<OTSprite>();
        if (!gameObject.GetComponent<AudioSource>())
        {
            gameObject.AddComponent("AudioSource");
        }
		
		// mSFX set to 1 silences this button's sounds.
		if(PlayerPrefs.GetInt("mSFX", 0) == 1)
		{
			audio.volume=0;
		}
		
		// Captured once, so closing returns exactly to these positions and opening always targets
		// the same offsets even if a tap interrupts a tween.
		fbRestX = fb.position.x;
		gcRestY = gc.position.y;
		lbRestY = lb.position.y;
    }

    OTSprite fb, tw, gc,lb;
	
	float fbRestX, pox2,gcRestY,lbRestY;
	
	bool open = false;

    void Update()
    {


    }
	
	public AudioClip soundDown = null;
    public AudioClip soundUp = null;
	
    public void OnInput(OTObject owner)
    {
        if(quaravelA.transform.localPosition.y > -10 || quaravelL.transform.localPosition.y > -10)
		{
			return;
		}
        if (Input.GetMouseButtonDown(0))
        {
            if (!open)
            {
			    if(PlayerPrefs.GetInt("ConnectedToQuaravel", 0) == 1)
				{
					GameObject.Find("fb3").GetComponent<OTSprite>().visible = true;
				}
				
                audio.clip = soundDown;
                audio.Play();
                open = true;
                // For example, with fbRestX 300, fb goes to x 200 and keeps its current y; gc and
                // lb keep their x and move only on y.
                new OTTween(fb, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(fbRestX - 100, fb.position.y));
                new OTTween(gc, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(gc.position.x, gcRestY +200));
				new OTTween(lb, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(lb.position.x, lbRestY + 100));
            }
            else
            {
			
			// Hidden on every close, whether or not the connected flag showed it.
			GameObject.Find("fb3").GetComponent<OTSprite>().visible = false;
                audio.clip = soundUp;
                audio.Play();
                open = false;
                new OTTween(fb, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(fbRestX, fb.position.y));
                new OTTween(gc, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(gc.position.x, gcRestY));
				new OTTween(lb, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(lb.position.x, lbRestY));
            }
        }


    }
}
