/*
 * Fires bursts of bullets from a turret mounted on a parent asset, and can sway it between random
 * angles with tweens. Start schedules the first shot after 3 s, and each shot schedules the next
 * one.
 */
using UnityEngine;
using System;

public class cannonSC : MonoBehaviour {
	assetScript parentAsset;
	int shotCount = 0;
	Manager_CS mgr;

	
	public bool canShoot = true;
	public Transform bullet;
	public int numberOfShots = 3;
	public float waitInterval = 3f;
	public float shotInterval = 0.1f;
	public float bulletSpeed = 300f;
	public float rotSpeed = 3f;
	float pitcher = 1f;
	
	public bool isRandom = false;
	
	// Use this for initialization
	void Start () {

		mgr = GameObject.Find("Manager").GetComponent<Manager_CS>();
		parentAsset = transform.parent.GetComponent<assetScript>();


		if (!canShoot)
			return;
        
		pitcher = UnityEngine.Random.Range(0.5f, 1.5f);
		Invoke("shoot", 3f);
	}

	void shoot() {
		if (mgr.isEnd)
			return;
		// A parent state above 0, or a parent quaternion z outside ±0.1 (about ±11.5° of tilt),
		// turns canShoot off, which stops all later shots.
		if (parentAsset.curState > 0 || transform.parent.rotation.z > 0.1 || transform.parent.rotation.z < -0.1) {
			canShoot = false;
		}
		if (!canShoot)
			return;
		Transform clone = Instantiate(bullet) as Transform;
        clone.rotation = transform.rotation;
		clone.GetComponent<OTSprite>().position = transform.parent.GetComponent<OTSprite>().position + new Vector2(45f, -30f);
		clone.GetComponent<OTSprite>().depth = -220;
		clone.constantForce.relativeForce = new Vector3(0f, bulletSpeed, 0f);

		pitcher = UnityEngine.Random.Range(0.5f, 1.5f);
		clone.audio.pitch = pitcher;

		shotCount++;
		// Example with 3 shots, a 0.1 s interval and a 3 s wait: shots fire at t, t+0.1 and t+0.2,
		// then the count resets and the next burst starts 3 s later.
		if(shotCount<numberOfShots){
			Invoke("shoot", shotInterval);
		}
		if(shotCount==numberOfShots){
			shotCount=0;
			Invoke("shoot", waitInterval);
		}
	}

	/// <summary>
	/// rotCW and rotCCW start each other on tween finish, alternating targets of 201–300° and
	/// 270–329°, until canShoot is false.
	/// </summary>
	void rotCW(OTTween t) {
		if (!canShoot)
			return;
		OTTween underRotationTween = new OTTween(transform, rotSpeed,OTEasing.StrongInOut)
			.Tween("eulerAngles", new Vector3(0, 0, 300 - UnityEngine.Random.Range(0,100)));
		underRotationTween.onTweenFinish = new OTTween.TweenDelegate(rotCCW);
	}
	
	void rotCCW(OTTween t) {
		if (!canShoot)
			return;
		OTTween overRotationTween = new OTTween(transform, rotSpeed,OTEasing.StrongInOut)
			.Tween("eulerAngles", new Vector3(0, 0, 300 + UnityEngine.Random.Range(-30, 30)));
		overRotationTween.onTweenFinish = new OTTween.TweenDelegate(rotCW);
	}


	// Update is called once per frame
	void Update () {
	
	}
}
