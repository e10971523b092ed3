/*
 * Reacts to the first collision whose summed impact force exceeds 100. It moves the Cat object to
 * this sprite's x while keeping Cat's y, sets test on its catManager, and plays clip fa. It also
 * records the "1_cat" achievement. canTrigger makes this happen once.
 */
using UnityEngine;

public class garbagesc : MonoBehaviour {
	public AudioClip fa;
	bool canTrigger = true;
	// Use this for initialization
	void Start () {
	
	}
	void OnCollisionEnter(Collision collision)
	{
		if(canTrigger)
		{
			if(collision.impactForceSum.magnitude > 100)
			{
				
				canTrigger = false;
				GameObject.Find("Cat").GetComponent<catManager>().test = true;
				GameObject.Find("Cat").GetComponent<OTAnimatingSprite>().position = new Vector2(GetComponent<OTSprite>().position.x,
				GameObject.Find("Cat").GetComponent<OTAnimatingSprite>().position.y);
				audio.clip = fa;
				audio.Play();
				
					GameCenterSingleton gameCenter = GameCenterSingleton.Instance;
			
			string paramName = "1_cat";
			
			// The PlayerPrefs value is written even without sign-in; the report needs an
			// authenticated user and an incomplete achievement.
			PlayerPrefs.SetFloat(paramName,100f);
			if (gameCenter.IsUserAuthenticated() && !gameCenter.IsAchievementComplete(paramName))
			{
				gameCenter.ReportAchievementProgress(paramName, 100f);
			
			}
			
			}
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
