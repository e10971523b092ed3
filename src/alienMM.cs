/*
 * Animates a menu alien: it starts at a random horizontal offset, tweens to a fixed point over
 * three seconds, and plays its descend clip after half a second. On any collision it stores
 * achievement values in PlayerPrefs, reports them to Game Center when the user is signed in and
 * they are incomplete, calls the menu manager, spawns an explosion, plays panned sounds unless
 * mSFX is 1, and destroys itself.
 */
using UnityEngine;

public class alienMM : MonoBehaviour {
    public GameObject explo1;

    public mainMenuManager mm;

    public AudioClip alienDestroy;
    public AudioClip alienDescend;

	// Use this for initialization
	void Start () 
	{
		// Integer Random.Range excludes its maximum, so the shift runs from -500 to 1499 units.
		transform.GetComponent<OTAnimatingSprite>().position=new Vector2(transform.GetComponent<OTAnimatingSprite>().position.x+Random.Range(-500,1500), transform.GetComponent<OTAnimatingSprite>().position.y);
		
		OTTween downTween = new OTTween(transform.GetComponent<OTAnimatingSprite>(), 3f, OTEasing.StrongOut);
         downTween.Tween("position", new Vector2(-364.1856f, 151.4923f));
		
		mm=GameObject.Find("Main Camera").GetComponent<mainMenuManager>();
		// Invoke finds AS by name, so renaming AS breaks the delayed sound.
		Invoke("AS",0.5f);

		if (PlayerPrefs.GetInt("mSFX", 0) == 1) {
						audio.volume = 0f;
				} 
	}
	
	void PP()
	{
		transform.GetComponent<OTAnimatingSprite>().Play();
		
	}
	
	void AS()
	{
		audio.clip = alienDescend;
		audio.Play();
		
	}
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnCollisionEnter(Collision collision)
	{
		GameCenterSingleton gc = GameCenterSingleton.Instance;
		
		string achievementName = "1_alien";
		achievementName = "known";
		PlayerPrefs.SetFloat(achievementName, 100.0f);
		if (gc.IsUserAuthenticated()  &&  ! gc.IsAchievementComplete(achievementName))
		{
			gc.ReportAchievementProgress(achievementName, 100.0f);
        }
		
		// The second achievement is granted only while the Trigger object's audio is silent.
		if(!GameObject.Find("Trigger").audio.isPlaying)
		{
			achievementName = "unlocking";
		PlayerPrefs.SetFloat(achievementName, 100.0f);
		if (gc.IsUserAuthenticated()  &&  ! gc.IsAchievementComplete(achievementName))
		{
			gc.ReportAchievementProgress(achievementName, 100.0f);
}			
		}
		mm.ins();
		Instantiate(explo1,new Vector3(transform.position.x,transform.position.y,-407.3687f),Quaternion.Euler(-90.0f,0.0f,0.0f));
	
		OTSound glassSound = new OTSound("exploGlass");
		glassSound.Idle();
		glassSound.Pan(-0.5f);
		if (PlayerPrefs.GetInt("mSFX", 0) != 1) {
						glassSound.PlayClone ();
		
						OTSound man_laugh = new OTSound ("man_laugh");
						man_laugh.Idle ();
						man_laugh.Pan (0.5f);
						man_laugh.PlayClone ();
				}
		Destroy(gameObject);
	}
	
	void OnDestroy()
	{
	}
}
