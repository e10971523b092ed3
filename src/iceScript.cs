/*
 * Runs the ice weapon. FixedUpdate waits for weaponScript.handleFire. Fire then plays the
 * crackling sound, records the "1_ice" achievement and starts icer. icer reschedules itself,
 * placing ice shard sprites that grow and then shrink. exploPhy pushes nearby rigidbodies and
 * destroys bullets, then hands removal to weaponScript.destroyDIS.
 */
using UnityEngine;

public class iceScript : MonoBehaviour {
    weaponScript wepSc;
    public weaponScript.whoUse useForExplosion;
    private float shardScale = 0.1f;
	public float radius = 200.0F;
	public float power = 50000.0F;
	public OTAnimatingSprite exploAnimation;
	public GameObject exploPrefab;
	public AudioClip crackling;
	public OTSprite iceSprite;
	public AudioClip explosionSound;
	public string exploS2 = "exploGlass";
	int stepCount = 0;
	Transform TTD;
	// Use this for initialization
	void Start () {
	wepSc = GetComponent<weaponScript>();
	if(PlayerPrefs.GetInt("mSFX",0) == 1)
	{
	audio.volume = 0f;	
	}
	}
	
	void FixedUpdate () {
	    // The flag is cleared before Fire so one request fires once.
	    if (wepSc.handleFire)
        {
            wepSc.handleFire = false;
            Fire(); 
        }
	}
	
	void icer()
	{
	
		stepCount++;
		// Only the first step calls giveRigid on the Manager object.
		if(stepCount == 1)
		{
			GameObject.Find("Manager").GetComponent<Manager_CS>().giveRigid();
		}
		Vector2 position = (Vector2)transform.position;

         Quaternion rotation = transform.rotation;
		 
		 // shardScale starts at 0.1 and grows on steps 1 to 24, reaching 0.1 + 24 × 0.0125 = 0.4.
		 // It then shrinks on steps 25 to 49, ending at 0.4 − 25 × 0.0125 = 0.0875.
		 if(stepCount < 25)
		{
		shardScale += 0.0125f;
		}
		else
		{
		shardScale -= 0.0125f;	
		}
		
		 // The chain stops at step 50 or as soon as weaponScript reports didHit.
		 if(stepCount < 50 && !GetComponent<weaponScript>().didHit)
		 {
		OTSprite explosion = (OTSprite)Instantiate(iceSprite, GetComponent<OTSprite>().position, Quaternion.identity);
		 explosion.GetComponent<OTSprite>().position = new Vector2(GetComponent<OTSprite>().position.x,GetComponent<OTSprite>().position.y);
		 // Each shard is a copy of iceSprite scaled by the current shardScale, with a random
		 // rotation and this sprite's depth.
		 explosion.size = new Vector2(explosion.size.x*shardScale,explosion.size.y*shardScale);
		 explosion.rotation = Random.Range(0,360);
		 explosion.depth = GetComponent<OTSprite>().depth;
		// The delay is tiny, 0.2 × 0.4 / 50 = 0.0016 s at the peak, so steps follow almost every
		// frame.
		Invoke("icer", 0.2f*shardScale/50f);
		 }
	}

    public void Fire()
    {
        Vector2 position = (Vector2)transform.position;

         Quaternion rotation = transform.rotation;
         audio.clip = crackling;
		audio.Play();
		
				GameCenterSingleton gameCenter = GameCenterSingleton.Instance;
			
			string paramName = "1_ice";
			
			PlayerPrefs.SetFloat(paramName,100f);
			if (gameCenter.IsUserAuthenticated() && !gameCenter.IsAchievementComplete(paramName))
			{
				gameCenter.ReportAchievementProgress(paramName, 100f);
			
			}
			
		 icer();
    }

	void dess()
	{
	wepSc.destroyDIS();
		
	}
	
	void exploPhy()
	{
		Debug.Log("Exploding");
		Vector3 explosionPos = transform.position;
		// Every collider with a rigidbody inside radius gets AddExplosionForce with power; those
		// tagged "bullet" are destroyed after the push.
		Collider[] colliders = Physics.OverlapSphere (explosionPos, radius);
		foreach (Collider hit in colliders) {
			if (hit.rigidbody)
			{
				hit.rigidbody.AddExplosionForce(power, explosionPos, radius);
				if(hit.tag == "bullet")
				{
				Destroy(hit.gameObject);
				}
			
			}
		}
		// useForExplosion is reset to none before dess calls destroyDIS.
		wepSc.useForExplosion = weaponScript.whoUse.none;
		dess();
	}
}
