/*
 * Hides the sprite and enlarges it fivefold at start. After delay seconds it shows the sprite and,
 * with StrongOut easing over 0.5 s, shrinks it back to its original size. At the same time it
 * spins the sprite to 1800 plus a random -1 to 24 degrees, the int range excluding 25.
 */
using UnityEngine;

public class newspape : MonoBehaviour {
	Vector2 oSize;
	public float delay = 1f;
	// Use this for initialization
	void Start () {
		renderer.enabled = false;
		oSize = GetComponent<OTSprite>().size;
		GetComponent<OTSprite>().size = new Vector2(oSize.x*5f, oSize.y*5f);
		Invoke("BIN",delay);
	}
	
	void BIN()
	{
		renderer.enabled = true;
		OTTween sizeTween = new OTTween(GetComponent<OTSprite>(), 0.5f, OTEasing.StrongOut);
		sizeTween.Tween("size", oSize);
		OTTween spinTween = new OTTween(GetComponent<OTSprite>(), 0.5f, OTEasing.StrongOut);
		spinTween.Tween("rotation", 1800 + Random.Range(-1,25));
	}
	
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
