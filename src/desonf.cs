/*
 * Destroys a sound object once its audio stops, after a 0.3 s grace period, and mutes it when mSFX
 * is 1.
 */
using UnityEngine;

public class desonf : MonoBehaviour {
	bool delayPassed;
	
	void Start () {
		Invoke("a2",0.3f);
		if(PlayerPrefs.GetInt("mSFX",0) == 1)
		{
			audio.volume = 0f;
		}
	}
	
	void a2()
	{
	delayPassed = true;
	}
	
	void Update () {
		if(delayPassed && !audio.isPlaying)
		{
			Destroy(gameObject);	
		}
	}
}
