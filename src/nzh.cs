/*
 * Start reads this level's stored star value and either locks the parent level button or shows a
 * star image. The value is keyed by the selected stage and num. The parent's chooselev component
 * is disabled when the level locks.
 */
using UnityEngine;

public class nzh : MonoBehaviour {
	
	public Texture2D s0;
	public Texture2D s1;
	public Texture2D s2;
	public Texture2D s3;
	public int num;
	
	public Texture2D LL;
	
	private PersistentStore localPersStore;
	
	// Use this for initialization
	void Start () {
		
		localPersStore = PersistentStore.GetInstance("shibshib");
		
		// With stage_sel 0 and num 3, the key is "SCORE_1_3".
		int star = localPersStore.GetInt("SCORE_"+(PlayerPrefs.GetInt("stage_sel")+1)+"_"+num);
		
		// Level 1 never locks. Another level locks only when both it and the level before have
		// zero.
		if(star==0 && num>1)
		{
			
			int previousStar = localPersStore.GetInt("SCORE_"+(PlayerPrefs.GetInt("stage_sel")+1)+"_"+((num)-1));
			
			
			if(previousStar == 0)
			{
				
				
				transform.parent.GetComponent<OTSprite>().image = LL;
				transform.parent.GetChild(0).GetComponent<OTSprite>().image = LL;
				transform.parent.GetComponent<chooselev>().enabledS = false;
				
				
				// Removing this star object leaves the locked button showing only LL.
				Destroy(gameObject);
			}
			
			
			
		}
		else
		{
			
			// Values 1 to 4 map to s0 to s3. Any other value leaves the sprite unchanged.
			if(star==1)
			{
				
				GetComponent<OTSprite>().image=s0;
				
			}
			else if(star==2)
			{
				
				GetComponent<OTSprite>().image=s1;
				
			}
			else if(star==3)
			{
				
				GetComponent<OTSprite>().image=s2;
				
			}
			else if(star==4)
			{
				
				GetComponent<OTSprite>().image=s3;
				
			}
			
			
		}
		
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
