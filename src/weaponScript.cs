using UnityEngine;

/// <summary>
/// A thrown weapon. A tap while it flies asks bomb and ice to fire; its first contact marks the hit,
/// and the weapon is removed 2 s after the hit or once it leaves the world.
/// </summary>
public class weaponScript : MonoBehaviour {
	public enum whoUse {none, usePrefab, useAnimation};
	public whoUse useForExplosion;
	public bool handleFire;
	public bool didHit;
	bool gone;
	
	void Update () {
		if(Input.GetMouseButtonDown(0) && !didHit) {
			handleFire = true;
		}
		// The same bounds assetScript and bulletSC use for pieces that fell off.
		if(transform.position.y < -2000 || Mathf.Abs(transform.position.x) > 3000) {
			destroyDIS();
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		if(!didHit) {
			didHit = true;
			Invoke("destroyDIS", 2);
		}
	}
	
	/// <summary>
	/// Removes the weapon and ends throw mode, so the manager can hand over the next weapon or end
	/// the level.
	/// </summary>
	public void destroyDIS() {
		if(gone) { return; }
		gone = true;
		if(GameObject.Find("Manager")) {
			Manager_CS mgr = GameObject.Find("Manager").GetComponent<Manager_CS>();
			mgr.inThrowMode = false;
			mgr.Invoke("camMove2", 1);
		}
		Destroy(gameObject);
	}
}
