/*
 * Cycles a UISprite through frames named "1" to "9", one step every 0.1 seconds, from a coroutine
 * started on enable.
 */
using UnityEngine;
using System.Collections;

public class AnimateWalk : MonoBehaviour {

	private UISprite sprite; 
	
	// Use this for initialization
	void Start () {
		
	}

	void OnEnable(){
		sprite = GetComponent<UISprite>();
		StartCoroutine (animate ());
	
	}

	IEnumerator animate(){
		while(true){
			int next=0;
			// The sprite name must parse as an integer; after "9" it wraps back to "1", e.g. "4"
			// becomes "5".
			if (int.Parse(sprite.spriteName) + 1 < 10) {
				next = int.Parse (sprite.spriteName) + 1;
				sprite.spriteName = next.ToString ();
			}
			else 
				sprite.spriteName = "1";
			sprite.MakePixelPerfect();
			yield return new WaitForSeconds(0.1f);
		}
	}


	void Update () {
	

	}
}
