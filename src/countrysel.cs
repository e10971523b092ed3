/*
 * Scrolls country pages cs[0..countriesCount] sideways, placed 1024 units apart with the current
 * page at x 0. While held, Update places every page from curpage plus the drag distance diff. On
 * release past 65 units it tweens all tagged pages one slot over, advances newP at once, and moves
 * curpage to it a second later through newPP. Smaller drags tween the current page back. Each
 * frame the child(1) overlays of the current and neighbouring pages are pinned to x 0 and faded by
 * distance. Start restores the page saved in stage_sel.
 */
using UnityEngine;

public class countrysel : MonoBehaviour {

	public int curpage = 0;
	/// <summary>
	/// Found by the count tag; pageTweens slots follow this order, not the order of cs.
	/// </summary>
	GameObject[] pages;

	/// <summary>
	/// Indexed by page number, so it needs countriesCount + 1 entries.
	/// </summary>
	public GameObject[] cs;

	int shakeCount;
	Transform shakeTarget;
	Vector3 tpos;

	float initX;
	public bool isDragging = false;

	public bool allow = true;

	int newP;

	Transform mainCAM;

	public float diff ;


	/// <summary>
	/// One running page tween per slot, kept so the next press can stop it; 11 slots match
	/// countriesCount + 1 at the default of 10.
	/// </summary>
	OTTween[] pageTweens = new OTTween[11];


	/// <summary>
	/// Index of the last page, not the number of pages.
	/// </summary>
	public int countriesCount = 10;

	OTTween tween1;
	OTTween tween2;
	OTTween tween3;

	int inc;
	bool moving;

	void Awake(){

		// mMusic 1 silences the soundDD source. mSFX 1 zeroes every non-looping source except
		// those named Main Camerfa or amb.
		if (PlayerPrefs.GetInt ("mMusic",0) == 1) {
			GameObject.Find("soundDD").audio.volume = 0;
		}
		// MUTE ALL AUDIOSOURCES IN THIS SCENE
		if (PlayerPrefs.GetInt ("mSFX",0) == 1) {
			AudioSource[] allAudioSources = (FindObjectsOfType(typeof(AudioSource))) as AudioSource[];
			foreach (AudioSource audioS in allAudioSources) {
				if(!audioS.loop && audioS.transform.name != "Main Camerfa" && audioS.transform.name != "amb")
					audioS.volume = 0;
			}
		}
		float shobk =  PlayerPrefs.GetFloat("buy", 0.0f);
		// In the levelSelectBUY scene, a stored buy value below 90 is raised to 100. Progress is
		// reported only when the user is authenticated and the achievement is not yet complete.
		if (shobk < 90.0f && Application.loadedLevelName == "levelSelectBUY") {
			GameCenterSingleton gameCenterSingleton = GameCenterSingleton.Instance;
			string achievementId  = "buy";
			PlayerPrefs.SetFloat(achievementId, 100);
			if (gameCenterSingleton.IsUserAuthenticated() && !gameCenterSingleton.IsAchievementComplete(achievementId))
				gameCenterSingleton.ReportAchievementProgress(achievementId, 100);
		}
	}
	void A(){
		
	}

	public void moveTo(int g){
	}

	void Start () {
		// Very short depth tweens on the current page's overlay; Update null-checks tween1.
		tween1 = new OTTween(cs[curpage].transform.GetChild(1).GetComponent<OTSprite>(), 0.005f, OTEasing.StrongOut).Tween("depth", 10);
		tween2 = new OTTween(cs[curpage].transform.GetChild(1).GetComponent<OTSprite>(), 0.005f, OTEasing.StrongOut).Tween("depth", 10);
		tween3 = new OTTween(cs[curpage].transform.GetChild(1).GetComponent<OTSprite>(), 0.005f, OTEasing.StrongOut).Tween("depth", 10);

	pages =GameObject.FindGameObjectsWithTag ("count");



		int savedPage =PlayerPrefs.GetInt("stage_sel");

		Invoke ("A",0.1f);
		{
		mainCAM = Camera.main.transform;
		isDragging = false;
		}

		// Each stored page is worth 1000 units, so any page past 0 takes the forward branch; savedPage is
		// 0 for page 0.
		float dif = -savedPage * 1000;
		moving = true;
			Invoke ("nomov", 1);
			// Because dif is −savedPage × 1000, any saved page of 1 or more lands here and a saved
			// 0 matches neither branch.
			if(dif < -65)
			{
				if(curpage < countriesCount)
				{  
					
					// Reduces to savedPage, so the start page jumps straight to the stored page.
					inc = (savedPage + 1) - 1;

					curpage += inc;
					
					GameObject.Find ("bigdot").transform.position = new Vector3(GameObject.Find ("bigdot").transform.position.x + inc * 50, GameObject.Find ("bigdot").transform.position.y,  GameObject.Find ("bigdot").transform.position.z);
					Debug.Log("HERE");
					
					foreach(GameObject c in pages)
					{
						// Shifts each page left by inc slots. With savedPage 3, page 3 at x 3072
						// goes to round(2048/1024) × 1024 − 2 × 1024 = 0, becoming centred.
						new OTTween (c.transform, 1, OTEasing.StrongOut).Tween ("position", new Vector3(Mathf.Round((c.transform.position.x - 1024)/1024) * 1024 - (inc-1) * 1024, 0,785.2034f));
						// Runs once per tagged page, so the sound and the delayed playDaff fire
						// for each page.
						dis();
						


					}
				
				}
				else
				{
					// Already on the last page, so that page just snaps to its nearest 1024 slot.
					GameObject page;
					page = cs[countriesCount];
					new OTTween (page.transform, 1, OTEasing.StrongOut).Tween ("position", new Vector3(Mathf.Round((page.transform.position.x)/1024) * 1024, 0,785.2034f));
				}
			}
			
			else if(dif > 65)
			{
			Debug.Log(savedPage);
				if(curpage >= 0)
				{
					
					
					inc = -1 * (savedPage + 1);

					curpage += inc;
					GameObject.Find ("bigdot").transform.position = new Vector3(GameObject.Find ("bigdot").transform.position.x + inc * 50, GameObject.Find ("bigdot").transform.position.y,  GameObject.Find ("bigdot").transform.position.z); 
					
					foreach(GameObject c in pages)
					{
						new OTTween (c.transform, 1, OTEasing.StrongOut).Tween ("position", new Vector3(Mathf.Round((c.transform.position.x + 1024)/1024) * 1024, 0,785.2034f));
						dis();
						
					}

				}
				else
				{
					GameObject page;
					page = cs[0];
					new OTTween (page.transform, 1, OTEasing.StrongOut).Tween ("position", new Vector3(Mathf.Round((page.transform.position.x)/1024) * 1024, 0,785.2034f));
				}

			}

		// newP has to match the restored page, or the next release would step from the wrong page.
		newP = curpage;
		Invoke ("doinit", 0.5f);
		
		}

		void doinit(){
		// Page 0's overlay starts hidden unless the screen opened on page 0.
		if(curpage != 0){
			cs[0].transform.GetChild (1).GetComponent <OTSprite>().alpha = 0;
		}else{
			cs[0].transform.GetChild (1).GetComponent <OTSprite>().alpha = 1;
		}

		}

		void playDaff(){
		
	}

	/// <summary>
	/// Jitters the target by up to ±2.5 units in x and y every 0.01 s for 149 steps, then puts it
	/// back at local (0, 0, −99).
	/// </summary>
	void shake(){
		
		shakeCount++;
		float amount = 2.5f;
		if (shakeCount<150){
			shakeTarget.position = new Vector3(shakeTarget.position.x + Random.Range(-amount, amount), shakeTarget.position.y + Random.Range(-amount, amount), shakeTarget.position.z);
			Invoke ("shake", 0.01f);
		}else{
			
			shakeCount = 0;
			shakeTarget.localPosition= new Vector3(0,0,-99);
			CancelInvoke("shake");
			
			
		}
	}
	
	void dis(){
		audio.Play ();
		// playDaff is invoked on this component half a second later, and only past page 0.
		if (curpage > 0)
			Invoke("playDaff", 0.5f);
	}

	void LateUpdate(){

}
	/// <summary>
	/// Invoked one second after a page turn, and called at once by the next press, so a quick press
	/// brings curpage up to date immediately.
	/// </summary>
	void newPP(){

		curpage = newP;
		newvar = 0;
	}

	/// <summary>
	/// Records the last release: 1 forward, 2 held at the last page, 3 back, 4 held at the first
	/// page, 5 snapped back.
	/// </summary>
	private int lastRelease;
	private Vector3 twPOS;
	private int newvar;
	void Update () {
		
		// Multi-touch frames are skipped entirely.
		if (Input.touchCount > 1) return;

		float pageX=0;
		if(curpage >= 0 && curpage <= countriesCount)
		{
			pageX = cs[curpage].transform.position.x;
		}

		// A page sitting exactly at x 0 leaves every alpha as it is.
		if (pageX != 0)
		{
		if (curpage >= 0 && curpage <= countriesCount) {

			if(tween1!=null && !tween1.isRunning && cs[curpage].name == "lebanon")
			{
			}
			
			// Alpha is (512 − |x|) / 512, so x 0 gives 1, x 256 gives 0.5 and x 512 gives 0.
			cs[curpage].transform.GetChild (1).GetComponent <OTSprite>().alpha = (512 - Mathf.Abs(pageX))/512;
			
		}
		
		if(curpage < countriesCount)
		{
			
			if(pageX < -512)
			{

				if(cs[curpage+1].name == "lebanon" ) {
			}
				
				// Once the page passes −512 the next one fades in: x −768 gives (−256 + 512) / 512
				// = 0.5.
				cs[curpage + 1].transform.GetChild (1).GetComponent <OTSprite>().alpha =  (-Mathf.Abs(pageX+1024) + 512)/512;
			}
			else
			{
				cs[curpage + 1].transform.GetChild (1).GetComponent <OTSprite>().alpha =  ((Mathf.Abs(pageX+1024))/512f)*0;
			}
		} 
		
		
		if(curpage > 0)
		{
			
			if(pageX > 512)
			{
				// Past +512 the previous page fades in: x 768 gives (768 − 512) / 512 = 0.5; at or
				// below 512 it is set to 0.
				cs[curpage - 1].transform.GetChild (1).GetComponent <OTSprite>().alpha = (Mathf.Abs(pageX) - 512)/512;

			}
			else
			{
				cs[curpage - 1].transform.GetChild (1).GetComponent <OTSprite>().alpha = (Mathf.Abs(pageX) - 512)/512f*0;

			}
			
			
			
			
		}
		}
		
		if(Input.GetMouseButtonDown (0)){
			
			if (!allow) {
				
			}
			
			// Stops a pending page update and any tweens the last release started, so dragging
			// starts from where the pages are now.
			CancelInvoke("newPP");
			int tweenIndex = -1;
			
			// lastRelease records which tweens the last release started, so a new press stops exactly
			// those before dragging.
			if(lastRelease == 1)
			{
				foreach(GameObject c in pages){
					tweenIndex++;
					
					if(pageTweens[tweenIndex] !=null && pageTweens[tweenIndex].isRunning)
						pageTweens[tweenIndex].Stop();
				}
			}
			else if(lastRelease == 2)
			{
				tweenIndex = 0;
				GameObject page;
				page = cs[countriesCount];
				if(pageTweens[tweenIndex] !=null && pageTweens[tweenIndex].isRunning)
					pageTweens[tweenIndex].Stop();
				
			}
			else if(lastRelease == 3)
			{
				foreach(GameObject c in pages){
					tweenIndex++;
					
					if(pageTweens[tweenIndex] !=null && pageTweens[tweenIndex].isRunning)
						pageTweens[tweenIndex].Stop();
					lastRelease = 3;
				}
			}
			else if(lastRelease == 4)
			{
				tweenIndex = 0;
				GameObject page;
				page = cs[0];
				if(pageTweens[tweenIndex] !=null && pageTweens[tweenIndex].isRunning)
					pageTweens[tweenIndex].Stop();
			}
			else if(lastRelease == 5)
			{
				GameObject page = cs[curpage];
				tweenIndex = 0;
				if(pageTweens[tweenIndex] !=null && pageTweens[tweenIndex].isRunning)
					pageTweens[tweenIndex].Stop();
				
			}
			
			newPP();
			isDragging = true;
			// Touch x is scaled to a 1024-wide space and offset by half the page's child(0) x
			// (whole units, modulo the screen width), so dragging carries on from the page's
			// current offset.
			initX = Input.mousePosition.x*1024/Screen.width - (int)((cs[curpage].transform.GetChild (0)).transform.position.x) % Screen.width /2 ;
		}
		
		if(Input.GetMouseButtonUp (0))
		{
			isDragging = false;
			
			float releaseDiff = Input.mousePosition.x*1024/Screen.width - initX;

			moving = true;
			Invoke ("nomov", 1);
			int tweenIndex = -1;
			
			// Dragging left (negative) moves forward and dragging right moves back, each past a
			// 65-unit threshold.
			if(releaseDiff < -65)
			{
				

				if(curpage < countriesCount)
				{

					inc = 1;



					// curpage stays on the old page until newPP runs, so countbut reads the old
					// page while the tween plays.
					newP+=inc;
					Invoke ("newPP", 1);
					
					// The page indicator moves 50 units per page turned.
					GameObject.Find ("bigdot").transform.position = new Vector3(GameObject.Find ("bigdot").transform.position.x + inc * 50, GameObject.Find ("bigdot").transform.position.y,  GameObject.Find ("bigdot").transform.position.z);
					lastRelease = 1;
					foreach(GameObject c in pages)
					{
						tweenIndex++;
						// round((x − 512) / 1024) × 1024: the dragged page at −200 goes to −1024
						// and the next one at 824 goes to 0.
						pageTweens[tweenIndex] = new OTTween (c.transform, 1, OTEasing.StrongOut).Tween ("position", new Vector3(Mathf.Round((c.transform.position.x + 512 - 1024)/1024) * 1024, 0,785.2034f));
						dis();
						
					}
					
				}
				else
				{

				

					GameObject page;
					page = cs[countriesCount];
					
					// At the last page the +512 bias pulls it back: x −200 gives round(0.3) = 0.
					pageTweens[0] = new OTTween (page.transform, 1, OTEasing.StrongOut).Tween ("position", new Vector3(Mathf.Round((512+page.transform.position.x)/1024) * 1024, 0,785.2034f));
					lastRelease = 2;
				}




			}
			
			else if(releaseDiff > 65)
			{
				if(curpage > 0)
				{
					
					
					inc = -1;


					newP+=inc;
					Invoke ("newPP", 1);
					
					GameObject.Find ("bigdot").transform.position = new Vector3(GameObject.Find ("bigdot").transform.position.x + inc * 50, GameObject.Find ("bigdot").transform.position.y,  GameObject.Find ("bigdot").transform.position.z); 
					
					foreach(GameObject c in pages)
					{
						tweenIndex++;
						// round((x + 512) / 1024) × 1024: the current page at 200 goes to 1024 and
						// the previous one at −824 goes to 0.
						pageTweens[tweenIndex] = new OTTween (c.transform, 1, OTEasing.StrongOut).Tween ("position", new Vector3(Mathf.Round((-512 + c.transform.position.x + 1024)/1024) * 1024, 0,785.2034f));
						
						dis();
						
						lastRelease = 3;
					}
					
				}
				else
				{
					GameObject page;
					page = cs[0];
					
					// At the first page the −512 bias returns it: x 200 gives round(−0.3) = 0.
					pageTweens[0] = new OTTween (page.transform, 1, OTEasing.StrongOut).Tween ("position", new Vector3(Mathf.Round((-512+page.transform.position.x)/1024) * 1024, 0,785.2034f));
					
					lastRelease = 4;
				}
				
			}
			else
			{
				GameObject page;
				page = cs[curpage];
				
				// Only the current page snaps to its nearest slot, e.g. x 40 goes back to 0.
				pageTweens[0] = new OTTween (page.transform, 1, OTEasing.StrongOut).Tween ("position", new Vector3(Mathf.Round((page.transform.position.x - (Screen.width*0))/1024) * 1024, 0,785.2034f));
				
				lastRelease = 5;
			}
			
			
			
		}
		
		if(Input.GetMouseButton (0))
		{
			diff = Input.mousePosition.x*1024/Screen.width - initX;
			diff/=1f;
			for(int i = 0; i< countriesCount+1; i++)
			{
				// Page i sits at (i − curpage) × 1024 + diff: with curpage 2 and diff −100, page 3
				// is at 924.
				cs[i].transform.position = new Vector3((i-curpage)*1024 + diff, cs[curpage].transform.position.y, cs[curpage].transform.position.z);
			}
		}
		
		
		{
			if(curpage >= 0 && curpage <= countriesCount)
			{
				// The overlays are pinned to x 0 while their pages slide, so page turns crossfade
				// through alpha rather than move.
				cs[curpage].transform.GetChild (1).transform.position = new Vector3(0, cs[curpage].transform.GetChild (1).transform.position.y, cs[curpage].transform.GetChild (1).transform.position.z);
				
				if(curpage < countriesCount)
				{
					cs[curpage+1].transform.GetChild (1).transform.position = new Vector3(0, cs[curpage].transform.GetChild (1).transform.position.y, cs[curpage].transform.GetChild (1).transform.position.z);
					
				}
				if(curpage > 0)
				{
					
					cs[curpage - 1].transform.GetChild (1).transform.position = new Vector3(0, cs[curpage].transform.GetChild (1).transform.position.y, cs[curpage].transform.GetChild (1).transform.position.z);
					
				}
			}
		}
		
		
	}
	
	/// <summary>
	/// Clears moving one second after Start or a release.
	/// </summary>
	void nomov()
	{
		moving = false;
		if(curpage > 0)
		{
		}
	}
}
