using UnityEngine;

/// <summary>
/// Left settings menu: one tap slides sfx and music out sideways and mail and vid upward, the next
/// tap slides them back.
/// </summary>
public class press_left : MonoBehaviour {
	OTSprite cog, music,sfx,gc,lb;
	bool open = false;
	
	
	GameObject quaravelA;
	GameObject quaravelL;
	
	public AudioClip soundDown = null;
    public AudioClip soundUp = null;

    void Start()
    {
        gameObject.GetComponent<OTSprite>().onInput = OnInput;
		quaravelA = GameObject.Find("QuaravelAchievements");
		quaravelL = GameObject.Find("QuaravelLeaderboards");
        cog = transform.FindChild("cog").GetComponent<OTSprite>();
        sfx = GameObject.Find("sfx").GetComponent<OTSprite>();
        music = GameObject.Find("music").GetComponent<OTSprite>();
		gc = GameObject.Find("mail").GetComponent<OTSprite>();
		lb = GameObject.Find("vid").GetComponent<OTSprite>();
		
		// Resting positions are captured once at Start, so open and close always tween between the
		// same two points.
		poy1 = gc.position.y;
		poy2 = lb.position.y;
        if (!gameObject.GetComponent<AudioSource>())
        {
            gameObject.AddComponent("AudioSource");
        }
		p1 = sfx.position.x;
		p2 = music.position.x;
    }
	/// <summary>
	/// p1 and p2 are the x rest positions of sfx and music, poy1 and poy2 the y rest positions of
	/// gc and lb.
	/// </summary>
	float p1, p2, poy1, poy2;
    void Update()
    {


    }
    public void OnInput(OTObject owner)
    {
		// Ignore taps while either leaderboard or achievements panel sits above y = -10 on screen.
		if(quaravelA.transform.localPosition.y > -10 || quaravelL.transform.localPosition.y > -10)
		{
			return;
		}
		
        if (Input.GetMouseButtonDown(0))
        {
			
            if (!open)
            {
                audio.clip = soundDown;
                audio.Play();
                open = true;
                // The cog spins -720 degrees on open and 720 on close so it turns back the other
                // way.
                new OTTween(cog, 0.3f, OTEasing.StrongOut).Tween("rotation", -720);
				
                new OTTween(sfx, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(p1+100, sfx.position.y));
                new OTTween(music, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(p2+200, music.position.y));
				
				
				new OTTween(gc, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(gc.position.x, poy1+100));
				new OTTween(lb, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(lb.position.x, poy2+200));
            }
            else
            {
                audio.clip = soundUp;
                audio.Play();

                open = false;
                new OTTween(cog, 0.3f, OTEasing.StrongOut).Tween("rotation", 720);
				
                new OTTween(sfx, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(p1, sfx.position.y));
                new OTTween(music, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(p2, music.position.y));
				
				
				new OTTween(gc, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(gc.position.x, poy1));
				new OTTween(lb, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(lb.position.x, poy2));
            }
        }


    }
}
