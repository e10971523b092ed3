/*
 * Writes a star count into this object's text sprite. With all set it adds up every score from
 * stages 1–11 against 396. Otherwise it adds up stage id + 1 against 36. Each stored value counts
 * as value minus one, and negative results are skipped.
 */
using UnityEngine;

public class countshall : MonoBehaviour {

	public bool all = false;
	PersistentStore localPersStore;
	public int id = 0;
	// Use this for initialization
	void Start ()
	{
	localPersStore = PersistentStore.GetInstance("shibshib");
	
		if(all)
		{
			int gstars = 0;
			for(int j =0; j < 11; j++ )
			{
				int cstars = 0;
			for(int i = 1; i <= 12; i++)
			{
				string key = "SCORE_"+(j+1) + "_" + i;
				int stars = localPersStore.GetInt(key) - 1;
				if (stars >= 0)
				{
					cstars+= stars;	gstars += stars;
				}
			}
			}
			GetComponent<OTTextSprite> ().text = gstars.ToString() + "/396";
			return;
		}
	int countryStars = 0;
	for(int i =1; i <= 12; i++)
	{
			// id is zero-based: id 0 reads SCORE_1_1 through SCORE_1_12.
			string key = "SCORE_"+(id+1) + "_" + i;
			int stars  = 0;
			
			// A missing score (0) adds nothing; stored values are stars plus one.
			if((localPersStore.GetInt(key) - 1) <0)
			{
				stars+= (localPersStore.GetInt(key));
			}
			else
			{
				stars+= (localPersStore.GetInt(key)-1) ;
			}
			
			if(stars >= 0)
			{
				countryStars+=stars;
			}
		
	}

		
				GetComponent<OTTextSprite> ().text = countryStars.ToString() + "/36";
	}

	void Update () {

	}

}
