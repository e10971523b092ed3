/*
 * Sets up the score HUD. Start takes eight GUITexts from the parent by child index, moves them to
 * the origin, anchors them upper right, and places them with pixel offsets scaled by screen height
 * / 640; the second text of each pair sits 2 px left and down of its partner. It shows the best
 * score stored under a key built from stage_sel and curlev, then every 0.5 s raises its own text
 * to the manager's points when they are higher.
 */
using UnityEngine;

public class scoreAdder : MonoBehaviour {
	
	Manager_CS gameManager;
	GUIText scoreText;
	levelInfo ll;
	
	OTSprite sh1,sh2,sh3;
	
	PersistentStore localPersStore;
	
	int dtimes;
	// Use this for initialization
	void Start () {
	
		localPersStore = PersistentStore.GetInstance("shibshib");
		
		// Children are picked by sibling index (0-4, 9-11), so reordering the parent's children
		// changes which text each variable holds.
		GUIText UL = transform.parent.GetChild(0).guiText;
		GUIText UL2 = transform.parent.GetChild(1).guiText;
		GUIText UR = transform.parent.GetChild(3).guiText;
		GUIText UR2 = transform.parent.GetChild(2).guiText;
		
		GUIText DL = transform.parent.GetChild(4).guiText;
		GUIText DU = transform.parent.GetChild(9).guiText;
		GUIText DU2 = transform.parent.GetChild(10).guiText;
		GUIText DL2 = transform.parent.GetChild(11).guiText;
		
		UL.transform.position = Vector3.zero + new Vector3(0,0,-1);
		UL2.transform.position = Vector3.zero + new Vector3(0,0,-1);
		UR.transform.position = Vector3.zero;
		UR2.transform.position = Vector3.zero;
		
		DL.transform.position = Vector3.zero + new Vector3(0,0,-1);
		DU.transform.position = Vector3.zero;
		DU2.transform.position = Vector3.zero + new Vector3(0,0,-1);
		DL2.transform.position = Vector3.zero;
		
		
		UL.anchor = TextAnchor.UpperRight;
		UL2.anchor = TextAnchor.UpperRight;
		UR.anchor = TextAnchor.UpperRight;
		UR2.anchor = TextAnchor.UpperRight;
		
		DL.anchor = TextAnchor.UpperRight;
		DU.anchor = TextAnchor.UpperRight;
		DU2.anchor = TextAnchor.UpperRight;
		DL2.anchor = TextAnchor.UpperRight;
	
	    // On a 1280x720 screen the factor 720/640 is 1.125, so UR sits at (1280-16.875,
	    // 720-16.875) ≈ (1263, 703) and UL 2 px further left and down.
	    UL.pixelOffset = new Vector2(Screen.width-15*Screen.height / 640.0f-2,Screen.height-15*Screen.height / 640.0f-2);
	    UR.pixelOffset = new Vector2(Screen.width-15*Screen.height / 640.0f,Screen.height-15*Screen.height / 640.0f);
		
		int fontsizeUL = 20;
		int fontsizeDL = 10;
	    
		int h = 30;
		int p = 30;
	   
		int yM = 78;
	   
		// The lower pair uses a margin of 15+30 units and the smaller pair 15+78, each scaled the
		// same way.
		DU.pixelOffset = new Vector2(Screen.width-15*Screen.height / 640.0f,Screen.height-(15+p)*Screen.height / 640.0f);
		DL.pixelOffset = new Vector2(DU.pixelOffset.x-2,DU.pixelOffset.y-2);
	   
	   
	    UR2.pixelOffset = new Vector2(Screen.width-15*Screen.height / 640.0f,Screen.height-(15+yM)*Screen.height / 640.0f);
	    UL2.pixelOffset = new Vector2(UR2.pixelOffset.x-2,UR2.pixelOffset.y-2);
	   
	   
	    float mulFact = 1f;
		
		mulFact = 1.5f;
		
		// Only this last assignment counts; at 720 px height mulFact is 1.6875, so the casts
		// truncate the 20, 10 and 30 sizes to 33, 16 and 50.
		mulFact = 1.5f*(Screen.height / 640.0f);
		
	    UL.fontSize = (int)(fontsizeUL*(mulFact));
	    UR.fontSize = (int)(fontsizeUL*(mulFact));
	    
		UL2.fontSize = (int)(fontsizeDL*(mulFact));
		UR2.fontSize = (int)(fontsizeDL*(mulFact));
		
		DL.fontSize = (int)(h*(mulFact));
		DU.fontSize = (int)(h*(mulFact));
	   
		// For example, stage_sel 0 and curlev 3 give the key "HIGH_SCORE_1_3".
		string highScoreKey = "HIGH_SCORE_"+(PlayerPrefs.GetInt("stage_sel")+1).ToString()+"_"+PlayerPrefs.GetInt("curlev").ToString();
	
		UL2.text = "Best: "+localPersStore.GetInt(highScoreKey).ToString();
		UR2.text = "Best: "+localPersStore.GetInt(highScoreKey).ToString();
	   
	    transform.parent.position = Vector3.zero;
	
	    gameManager = GameObject.Find("Manager").GetComponent<Manager_CS>();
	    
		scoreText = this.guiText;
		
		// The first check runs 0.5 s after Start and repeats every 0.5 s.
		InvokeRepeating("TUpdate", 0.5f, 0.5f);
	}
	
	void TUpdate()
	{
		// int.Parse throws unless the text holds a plain integer, so the GUIText must start with a
		// number; the shown value only grows and never drops when points fall.
		if(int.Parse(scoreText.text) < gameManager.getPoints())
		{
			scoreText.text = gameManager.getPoints().ToString();
		}
	}
}
