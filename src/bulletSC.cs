/*
 * Bullet that plays its shot sound, muted when mSFX is 1, and fades its alpha to 1 over 0.15 s. It
 * removes itself once it passes x ±3000 or y 2000. On a collision with a non-bullet, it detonates
 * a bomb or destroys a weapon. After any collision it records the "1_bullet" achievement and
 * destroys itself.
 */
using UnityEngine;

public class bulletSC : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.GetInt("mSFX", 0) == 1)
        {
            audio.volume = 0;
        }
        else
        {

            audio.volume = 0.53f;
        }
        audio.Play();
		new OTTween(GetComponent<OTSprite>(), 0.15f, OTEasing.Linear).Tween("alpha" , 1);
		
    }
    void FixedUpdate()
    {
        // There is no lower y bound, so a bullet falling downward is not removed by this check.
        if (transform.position.x > 3000f || transform.position.x < -3000f || transform.position.y > 2000f)
        {
            Destroy(gameObject);
        }
    }
    void OnCollisionEnter(Collision collision)
    {
        Debug.Log(collision.collider.name);
        // This if controls only the bomb/weapon branch. The achievement and Destroy below run
        // after every collision, including bullet-on-bullet ones.
        if (collision.collider.tag != "bullet")
            if (collision.collider.transform.GetComponent<bombScript>() != null)
            {
                collision.collider.transform.GetComponent<bombScript>().Fire();
            }
            else
            {
                
				// Anything hit that is neither a bullet nor a bomb must carry a weaponScript, or
				// this call throws.
				collision.collider.transform.GetComponent<weaponScript>().destroyDIS();
                if (PlayerPrefs.GetInt("mSFX", 0) == 0)
                {
                    Instantiate(Resources.Load("desBUL"));
                }
            }
        
			
		GameCenterSingleton gcs = GameCenterSingleton.Instance;
		string achievementId="1_bullet";
		PlayerPrefs.SetFloat(achievementId,100);
		if (gcs.IsUserAuthenticated() && !gcs.IsAchievementComplete(achievementId)) {
			gcs.ReportAchievementProgress(achievementId, 100.0f);
		}
		Destroy(gameObject);
    }
}
