/*
 * Drops an alien sprite into place, then gives it a health bar and damage smoke. In most levels
 * Start moves the sprite up to y 444 with a random x offset and tweens it back to its resting
 * spot, with a fading bluefire effect attached. When that tween ends, psleep turns the collider
 * solid, shows the Capsule child and sleeps the rigidbody. bbb builds the bar, which FixedUpdate
 * keeps resizing to the health ratio, and Update swaps smoke effects as asset.curState reaches 2
 * and then 3.
 */
using UnityEngine;

public class alienSc : MonoBehaviour {
	assetScript asset;

	GameObject mybar;

	OTTween barTween;
	public bool forceHealth;

	bool hasBar;

	GameObject bluefire;

	/// <summary>
	/// 0 means no smoke yet, 1 means smoke2 is live and 2 means smoke3 has replaced it.
	/// </summary>
	int smokeStage;
	public Transform smoke2;
	public Transform smoke3;
	Transform smoke2Instance;
	Transform smoke3Instance;

    bool didEnter = false;

    public enum alienType
    {
        normal,
        fat,
        pink,
        general,
        female
    }

    public AudioClip crySound;
    public AudioClip downSound;

	/// <summary>
	/// Builds the health bar. hasBar is set here together with barTween, so FixedUpdate never reads
	/// barTween before it exists.
	/// </summary>
	void bbb()
	{
		hasBar=true;
		mybar = Instantiate (Resources.Load ("bar_emp")) as GameObject;
		OTSprite barSprite = mybar.GetComponent<OTSprite>();
		
		// The bar sits 60 units above the alien and is parented so it follows and tilts with it.
		mybar.transform.position=new Vector3(transform.position.x,transform.position.y+60,transform.position.z);
		
		mybar.transform.parent=this.transform;
		
		mybar.GetComponent<OTSprite>().depth=GetComponent<OTSprite>().depth+720;
		
		// barap shows the bar's renderers and fades them in 0.1 s later.
		Invoke ("barap",0.1f);
		// Tweens to the unchanged size for 0.005 s, so barTween finishes almost at once and
		// FixedUpdate can start its first bar tween.
		barTween = new OTTween(barSprite, 0.005f, OTEasing.CubicIn)
			.Tween("size",new Vector2(barSprite.size.x, barSprite.size.y));
		
		// On the normal path bbb runs 3 s after Start, so the bluefire effect is gone by then.
		if(bluefire!=null)
		{
			Destroy(bluefire.gameObject);
		}
	}
	void barap()
	{
		mybar.renderer.enabled = true;
		mybar.transform.GetChild(0).renderer.enabled = true;
		
		// fade in the sprite for 2 seconds with an ease in
		OTTween fadeIn1 = new OTTween(mybar.GetComponent<OTSprite>(), 2f, OTEasing.CubicIn)
			.Tween("alpha",1);
		// The inner child fades to half alpha in 1 s, while the frame reaches full alpha over 2 s.
		OTTween fadeIn2 = new OTTween(mybar.transform.GetChild(0).GetComponent<OTSprite>(), 1f, OTEasing.CubicIn)
			.Tween("alpha",0.5f);
	}
	// Use this for initialization
	void Start () {
		// With forceHealth set, the asset keeps whatever health values it already has.
		if(!forceHealth)
		{
		GetComponent<assetScript>().maxHealth = 150;
		GetComponent<assetScript>().curHealth = 150;
		}
		asset=GetComponent<assetScript>();
        audio.clip = downSound;
		// These stay hidden and a trigger while the alien falls; psleep reverses both when the
		// drop tween ends.
		transform.FindChild ("Capsule").gameObject.SetActive (false);
		GetComponent<BoxCollider> ().isTrigger = true;
		if (Application.loadedLevelName != "NELevel_11_12") {
			Invoke ("bbb",3);
			float restY=GetComponent<OTSprite> ().position.y;
            float restX = GetComponent<OTSprite>().position.x;
            // The random integer offset runs from -533 up to 532, since the integer overload
            // excludes its maximum.
            GetComponent<OTSprite>().position = new Vector2(GetComponent<OTSprite>().position.x + Random.Range(-533, 533), 444);
            // Duration grows with fall height, for example restY 44 gives 400/1000 = 0.4 s plus
            // 0.5 to 0.7 s, so 0.9 to 1.1 s.
            OTTween dropTween = new OTTween(GetComponent<OTSprite>(), (444 - restY) / 1000f + Random.Range(0.5f, 0.7f), OTEasing.StrongInOut)
                    .Tween("position", new Vector2(restX, restY));
			dropTween.onTweenFinish = psleep;
            Invoke("HH", 0.5f);
			bluefire=Instantiate(Resources.Load ("bluefire")) as GameObject;
            bluefire.GetComponent<OTSprite>().position = new Vector2(GetComponent<OTSprite>().position.x - Mathf.Sin(transform.rotation.eulerAngles.z * Mathf.Deg2Rad) * 50,
                                                                    GetComponent<OTSprite>().position.y);
			// At zero tilt this puts the fire at the same x and 40 units below the alien, and a
			// tilt swings it around the alien.
			bluefire.transform.position=new Vector3(transform.position.x-Mathf.Sin(Mathf.Deg2Rad*transform.rotation.eulerAngles.z)*60,transform.position.y+20-60*Mathf.Cos(Mathf.Deg2Rad*transform.rotation.eulerAngles.z),transform.position.z);
			bluefire.transform.parent=this.transform;
	bluefire.GetComponent<OTSprite>().depth=GetComponent<OTSprite>().depth+1000;
			OTSprite fireSprite = bluefire.GetComponent<OTSprite>();
		new OTTween(fireSprite, 0.005f, OTEasing.CubicIn)
			.Tween("size",new Vector2(fireSprite.size.x, fireSprite.size.y));

		OTTween fadeOut = new OTTween(bluefire.GetComponent<OTSprite>(), 2f, OTEasing.CubicIn)
			.Tween("alpha",0);
			
			// rotation.z is a quaternion component rather than degrees; 0.021 is a tilt of about
			// 2.4 degrees.
			if(transform.rotation.z>0.021)
				{
					Destroy(bluefire.gameObject);
				}
				else
				{
			OTTween fadeOut2 = new OTTween(bluefire.GetComponent<OTSprite>(), 2f, OTEasing.CubicIn)
					.Tween("alpha",0);
				}
		}else
		{
			// This level skips the drop, and the alien starts at 1 of 10 health in state 3; with
			// smokeStage still 0, neither smoke branch in Update ever fires.
			Invoke("bbb",0.03f);
			GetComponent<assetScript>().maxHealth = 10;
			GetComponent<assetScript>().curHealth = 1;
			GetComponent<assetScript>().curState=3;
		}
	}
    void HH()
    {
        audio.Play();
		if (Application.loadedLevelName == "NELevel_11_12")
		{
			GetComponent<assetScript>().maxHealth = 10;
			GetComponent<assetScript>().curHealth = 1;
			GetComponent<assetScript>().curState=3;
		}
    }

	void psleep(OTTween tween)
	{
		if (transform != null)
		{
			transform.FindChild ("Capsule").gameObject.SetActive (true);
		}
		if(GetComponent<BoxCollider>())
		{
			GetComponent<BoxCollider>().isTrigger = false;
		}
		if(rigidbody)
		{
			rigidbody.Sleep();
		}
	}
	// Update is called once per frame

	void Update () {
	// smokeStage makes each smoke effect spawn only once; smoke3 replaces smoke2.
	if(asset.curState==2&&smokeStage==0)
		{
			smokeStage++;
		smoke2Instance = Instantiate (smoke2,new Vector3 (0,0,10), Quaternion.identity) as Transform;
		smoke2Instance.parent=transform;
			smoke2Instance.localPosition=new Vector3(0,0,10);
			smoke2Instance.eulerAngles=new Vector3(-90,0,0);
		}
	else if(asset.curState==3&&smokeStage==1)
		{
			// Stage 1 is only set after smoke2Instance is spawned, so it exists here.
			Destroy(smoke2Instance.gameObject);
			smokeStage++;
			smoke3Instance = Instantiate (smoke3,new Vector3 (0,0,10), Quaternion.identity) as Transform;
			smoke3Instance.parent=transform;
			smoke3Instance.localPosition=new Vector3(0,0,10);
			smoke3Instance.eulerAngles=new Vector3(-90,0,0);
		}

	}
	void TTT()
	{
		// Scaling both together keeps the ratio between game time and the physics step unchanged.
		Time.timeScale*=10;
		Time.fixedDeltaTime*=10;
	}

	void FixedUpdate () 
	{
		if(hasBar)
		{
			// A new tween starts only after the previous one ends, so the bar changes at most
			// every 0.25 s; for example curHealth 75 of 150 gives width 0.5.
			if(!barTween.isRunning)
			{
				barTween = new OTTween(mybar.transform.GetChild(0).GetComponent<OTSprite>(), 0.25f, OTEasing.StrongInOut)
						.Tween("size",new Vector2(GetComponent<assetScript>().curHealth/GetComponent<assetScript>().maxHealth, mybar.transform.GetChild(0).GetComponent<OTSprite>().size.y));
				// This keeps the inner bar level even when the alien is tilted.
				mybar.transform.GetChild(0).transform.rotation=Quaternion.identity;
			}
		}
	}

}
