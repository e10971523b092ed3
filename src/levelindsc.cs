/*
 * Builds a level label in Awake. It writes "stage-level" from stage_sel + 1 and curlev and
 * enlarges the text 1.25 times. When isN is false and the parent is not "Pause Back", it first
 * borrows the sprite container of the parent's second child, tints to black over 0.1 s and raises
 * depth by 10.
 */
using UnityEngine;

public class levelindsc : MonoBehaviour {
	public bool isN;
	// Use this for initialization
	void Awake () {
	
		if(!isN)
		{
			if(transform.parent.name != "Pause Back")
			{
				
				// GetChild(1) needs the parent to have at least two children.
				GetComponent<OTTextSprite>().spriteContainer = transform.parent.GetChild(1).GetComponent<OTTextSprite>()._spriteContainer;
				new OTTween(GetComponent<OTTextSprite>(), 0.1f, OTEasing.StrongOut).Tween("_tintColor", new Color(0f,0f,0f,1f));
				GetComponent<OTTextSprite>()._depth += 10;
		}
		}
		
		
		string countryName = string.Empty;
		
		// stage_sel 0 to 9 maps to the ten names below; any other value leaves countryName empty.
		if(PlayerPrefs.GetInt("stage_sel") + 1 == 1)
		{
			countryName = "Jordan";
		}
		if(PlayerPrefs.GetInt("stage_sel") + 1 == 2)
		{
			countryName = "Lebanon";	
		}
		if(PlayerPrefs.GetInt("stage_sel") + 1 == 3)
		{
			countryName = "Egypt";	
		}
			if(PlayerPrefs.GetInt("stage_sel") + 1 == 4)
		{
			countryName = "Sudan";	
		}
			if(PlayerPrefs.GetInt("stage_sel") + 1 == 5)
		{
			countryName = "Syria";	
		}
			if(PlayerPrefs.GetInt("stage_sel") + 1 == 6)
		{
			countryName = "UAE";	
		}
			if(PlayerPrefs.GetInt("stage_sel") + 1 == 7)
		{
			countryName = "Saudi Arabia";	
		}
			if(PlayerPrefs.GetInt("stage_sel") + 1 == 8)
		{
			countryName = "Kuwait";	
		}
			if(PlayerPrefs.GetInt("stage_sel") + 1 == 9)
		{
			countryName = "Morocco";	
		}
			if(PlayerPrefs.GetInt("stage_sel") + 1 == 10)
		{
			countryName = "Yemen";	
		}
		// For stage_sel 2 and curlev 5 the text is "3-5".
		string label = string.Empty + (PlayerPrefs.GetInt("stage_sel") + 1).ToString() + "-" + PlayerPrefs.GetInt("curlev").ToString();
		GetComponent<OTTextSprite>().text = label;
		{
			float scale = 1.25f;
			GetComponent<OTTextSprite>().size = new Vector2(GetComponent<OTTextSprite>().size.x*scale,GetComponent<OTTextSprite>().size.y*scale);	
		}
		// With fewer than three siblings the label moves down 0.025; otherwise it draws additively
		// at its position.
		if(transform.parent.childCount < 3)
		{
		GetComponent<OTTextSprite>().position = new Vector2(GetComponent<OTTextSprite>().position.x,GetComponent<OTTextSprite>().position.y-0.025f);
		}
		else
		{
			GetComponent<OTTextSprite>()._additive = true;
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
