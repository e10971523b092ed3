/*
 * Coffin that, when hit hard, activates the gg object and plays its sound, hides itself for 3.5 s
 * and records the coffin achievement.
 */
using UnityEngine;

public class coffin : MonoBehaviour {
	public GameObject gg;
	void Start () {
		gg.audio.playOnAwake = false;

		if(PlayerPrefs.GetInt ("mSFX", 0) == 1) {
			gg.audio.volume = 0;
		}else{
			gg.audio.volume = 0.53f;
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		// Hits with an impact magnitude of 50 or less do nothing; each harder hit repeats the
		// whole sequence.
		if(collision.impactForceSum.magnitude>50 && gg!= null){
			gg.SetActive(true);
			gg.audio.Play();
			renderer.enabled = false;
			Invoke("aaa", 3.5f);

			GameCenterSingleton instance = GameCenterSingleton.Instance;
			string achievementId = "coffin";
			PlayerPrefs.SetFloat(achievementId, 100.0f);
			if(instance.IsUserAuthenticated()){
				if(!instance.IsAchievementComplete(achievementId)){
					instance.ReportAchievementProgress(achievementId, 100.0f);
				}
			}
		}
	}


	void aaa(){
		renderer.enabled = true;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
