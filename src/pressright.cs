using UnityEngine;

/// <summary>
/// Right social menu that slides fb, GC and LB out and back on alternate taps.
/// </summary>
public class pressright : MonoBehaviour {
	
	GameObject quaravelA;
	GameObject quaravelL;
    void Start()
    {
        gameObject.GetComponent<OTSprite>().onInput = OnInput;
		quaravelA = GameObject.Find("QuaravelAchievements");
		quaravelL = GameObject.Find("QuaravelLeaderboards");
		
        fb = GameObject.Find("fb").GetComponent<OTSprite>();
		em = GameObject.Find("GC").GetComponent<OTSprite>();
		vd = GameObject.Find("LB").GetComponent<OTSprite>();
        if (!gameObject.GetComponent<AudioSource>())
        {
            gameObject.AddComponent("AudioSource");
        }
		
		// mSFX set to 1 silences this button's sounds.
		if(PlayerPrefs.GetInt("mSFX", 0) == 1)
		{
			audio.volume=0;
		}
		
		pox1 = fb.position.x;
		poy3 = em.position.y;
		poy4 = vd.position.y;
    }

    OTSprite fb, tw, em,vd;
	
	float pox1, pox2,poy3,poy4;
	
	bool open = false;

    void Update()
    {


    }
	
	public AudioClip soundDown = null;
    public AudioClip soundUp = null;
	
    public void OnInput(OTObject owner)
    {
        // Ignore taps while the leaderboard or achievements panel is on screen above y = -10.
        if(quaravelA.transform.localPosition.y > -10 || quaravelL.transform.localPosition.y > -10)
		{
			return;
		}
        if (Input.GetMouseButtonDown(0))
        {
            if (!open)
            {
			    // fb3 is shown only when the player is already connected, and is always hidden
			    // when the menu closes.
			    if(PlayerPrefs.GetInt("ConnectedToQuaravel", 0) == 1)
				{
					GameObject.Find("fb3").GetComponent<OTSprite>().visible = true;
				}
				
                audio.clip = soundDown;
                audio.Play();
                open = true;
                // The fb button slides 100 left, GC rises 200 and LB rises 100 from the rest
                // positions taken at Start.
                new OTTween(fb, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(pox1 - 100, fb.position.y));
                new OTTween(em, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(em.position.x, poy3 +200));
				new OTTween(vd, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(vd.position.x, poy4 + 100));
            }
            else
            {
			
			GameObject.Find("fb3").GetComponent<OTSprite>().visible = false;
                audio.clip = soundUp;
                audio.Play();
                open = false;
                new OTTween(fb, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(pox1, fb.position.y));
                new OTTween(em, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(em.position.x, poy3));
				new OTTween(vd, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(vd.position.x, poy4));
            }
        }


    }
}
