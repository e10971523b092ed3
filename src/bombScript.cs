/*
 * Bomb weapon that plays its hiss 0.2 s after start. It explodes when weaponScript's handleFire
 * flag is seen in FixedUpdate or when Fire is called directly, as bulletSC does on impact. Fire
 * spawns a prefab or an animated sprite, depending on useForExplosion, and plays a panned
 * explosion sound unless mSFX is 1. It then hides the bomb and records the "1_bomb" achievement.
 * exploPhy pushes nearby rigidbodies, deletes those tagged bullet or flake, and destroys the
 * weapon.
 */
using UnityEngine;

public class bombScript : MonoBehaviour {
    weaponScript wepSc;
    public weaponScript.whoUse useForExplosion;
    public OTAnimatingSprite exploAnimation;
    public GameObject exploPrefab;
    public string exploS2="exploGlass";
	public AudioClip bombhiss;
	public AudioClip explosionSound;

    public float radius = 200f;
    public float power = 40000f;
	// Use this for initialization
	void Start () {
        wepSc = GetComponent<weaponScript>();
        // An mSFX value of 1 means sound is muted, so the audio source is silenced.
        if (PlayerPrefs.GetInt("mSFX", 0) == 1)
        {
            audio.volume = 0;
        }
		Invoke ("hiss",0.2f);
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        if (wepSc.handleFire)
        {
            // The flag is cleared before Fire, so one request gives one explosion.
            wepSc.handleFire = false;

            Fire();
        }
    }
    public void Fire()
    {
        Vector2 pos = transform.position;
        Quaternion rot = transform.rotation;

        if (useForExplosion == weaponScript.whoUse.usePrefab)
        {
            Instantiate(exploPrefab, pos, rot);
        }
        else
        {
            OTSprite explosion = (OTSprite)Instantiate(exploAnimation, GetComponent<OTSprite>().position, Quaternion.identity);
            explosion.position = new Vector2(pos.x, pos.y);
        }

        //точка положения на экране
        Vector3 CameraPos = Camera.main.transform.position;
        Vector3 explosionPoint = new Vector3(GetComponent<OTSprite>().position.x, GetComponent<OTSprite>().position.y, CameraPos.z);
        //разность положений на экране точки взывва гранаты и камеры
        float side = explosionPoint.x - CameraPos.x;
        if (PlayerPrefs.GetInt("mSFX", 0) == 0)
        {
            audio.Stop();
            OTSound exploS=new OTSound(exploS2);
            exploS.Idle();
            
            exploS.Volume(0.95f);
            // The pan follows the bomb's x: -750 gives 0, 0 gives 1, and 750 gives 2.
            exploS.Pan((transform.position.x) / 750f + 1f);
            exploS.PlayClone();
        }

        renderer.enabled = false;
		GameCenterSingleton gcs = GameCenterSingleton.Instance;
		// The achievement is stored locally whether or not the player is signed in. It is reported
		// only when the player is authenticated and the achievement is not yet complete.
		PlayerPrefs.SetFloat("1_bomb",100);
		if (gcs.IsUserAuthenticated() && !gcs.IsAchievementComplete("1_bomb")) {
			gcs.ReportAchievementProgress("1_bomb", 100.0f);
		}
        exploPhy();
    }
	public void hiss(){
		if (PlayerPrefs.GetInt("mSFX", 0) == 0)
        {
		audio.clip = bombhiss;
		audio.Play();
        }
	}
    void destroyWeapon()
    {
        wepSc.destroyDIS();
    }
    /// <summary>
    /// Once invoked, this reschedules itself every 0.05 s and keeps waking bodies in the radius.
    /// </summary>
    void exploPhy2()
    {
        Vector3 explosionPos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {
            if (hit.rigidbody && hit.tag != "weapon")
                hit.rigidbody.WakeUp();
        }
        Invoke("exploPhy2", 0.05f);
    }
    void exploPhy()
    {
        Vector3 explosionPos = transform.position;
        
        Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
        foreach (Collider hit in colliders)
        {
            if (hit.rigidbody && hit.tag!="weapon")
            {
                float distance = Vector3.Distance(explosionPos, hit.transform.position);
                float fl = 300f;

                hit.rigidbody.WakeUp();
                // The loop body runs once, for i = 1 only.
                for (int i = 1; i < 2; i++)
                {
                    // Unity scales the force down with distance from explosionPos and applies none
                    // beyond radius.
                    hit.rigidbody.AddExplosionForce(power,
                                          explosionPos, radius);
                }
                if (hit.tag == "bullet" || hit.tag == "flake")
                {
                    Destroy(hit.gameObject);
                }
            }

        }
        // The weapon's explosion mode is cleared before destroyDIS removes it.
        wepSc.useForExplosion = weaponScript.whoUse.none;
        destroyWeapon();
    }
}
