/*
 * Starts the Woman child's sprite animation and moves this object down 5 units, once, at start.
 */
using UnityEngine;

public class animationManager : MonoBehaviour {

	OTAnimation woman;

	void Start () {

		Transform t= transform.FindChild ("Woman");

		OTAnimatingSprite womanSprite = t.GetComponent<OTAnimatingSprite>();
		womanSprite.Play(0, 6);
		transform.position-=new Vector3 (0, 5, 0);

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
