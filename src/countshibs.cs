/*
 * Shows the star total of the stage saved in stage_sel. Stage_sel 0 reads SCORE_1_1 through
 * SCORE_1_12, each counted as value minus one when that is not negative.
 */
using UnityEngine;

public class countshibs : MonoBehaviour {

	PersistentStore localPersStore;
	// Use this for initialization
	void Start ()
	{
		localPersStore = PersistentStore.GetInstance("shibshib");
		int totalStars = 0;
		for(int i =1; i <= 12; i++)
		{
			string key = "SCORE_"+(PlayerPrefs.GetInt("stage_sel")+1) + "_" + i;
			int stars  = localPersStore.GetInt(key) - 1;
			
			
			if(stars >= 0)
			{
				totalStars+=stars;
			}
			
		}
		GetComponent<OTTextSprite> ().text = totalStars.ToString() + "/36";
	}

	void Update () {

	}
}
