/*
 * Toggle button that fans a settings menu out and back. Each accepted tap flips open. Opening
 * spins the cog child to -720 and closing spins it to 720. Over 0.3 s, sfx and music slide right
 * and mail and vid slide up, then return. Every target is a rest position captured in Start plus a
 * fixed 100 or 200 offset, so the sprites land in the same places even when a tap interrupts a
 * running tween. Start must run before input arrives, and taps are ignored while either Quaravel
 * object is above local y -10.
 */
using UnityEngine;

public class press_left : MonoBehaviour {
	OTSprite cog, music,sfx,mail,vid;
	/// <summary>
	/// Tells which way the next tap moves the menu; it flips on every accepted tap.
	/// </summary>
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
		mail = GameObject.Find("mail").GetComponent<OTSprite>();
		vid = GameObject.Find("vid").GetComponent<OTSprite>();
		
		// Rest positions are captured once at startup, so both the open and the close targets stay
		// fixed rather than following sprites that are mid-animation.
		mailRestY = mail.position.y;
		vidRestY = vid.position.y;
        if (!gameObject.GetComponent<AudioSource>())
        {
            gameObject.AddComponent("AudioSource");
        }
		sfxRestX = sfx.position.x;
		musicRestX = music.position.x;
    }
	/// <summary>
	/// sfxRestX and musicRestX are the x rest positions of sfx and music, mailRestY and vidRestY
	/// the y rest positions of mail and vid.
	/// </summary>
	float sfxRestX, musicRestX, mailRestY, vidRestY;
    void Update()
    {


    }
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
                audio.clip = soundDown;
                audio.Play();
                open = true;
                new OTTween(cog, 0.3f, OTEasing.StrongOut).Tween("rotation", -720);
				
                // Only the moving coordinate uses a rest value; for example, with sfxRestX 50, sfx
                // goes to x 150 and music to musicRestX+200, while each keeps its current y.
                new OTTween(sfx, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(sfxRestX+100, sfx.position.y));
                new OTTween(music, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(musicRestX+200, music.position.y));
				
				
				// Mail and vid move on y instead: mail rises 100 and vid 200 above their rest
				// heights, keeping their current x.
				new OTTween(mail, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(mail.position.x, mailRestY+100));
				new OTTween(vid, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(vid.position.x, vidRestY+200));
            }
            else
            {
                audio.clip = soundUp;
                audio.Play();

                open = false;
                // The tween targets an absolute rotation of 720, the opposite of the -720 used
                // when opening.
                new OTTween(cog, 0.3f, OTEasing.StrongOut).Tween("rotation", 720);
				
                new OTTween(sfx, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(sfxRestX, sfx.position.y));
                new OTTween(music, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(musicRestX, music.position.y));
				
				
				new OTTween(mail, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(mail.position.x, mailRestY));
				new OTTween(vid, 0.3f, OTEasing.StrongOut).Tween("position", new Vector2(vid.position.x, vidRestY));
            }
        }


    }
}
