/*
 * Sets up the loading screen: it stretches "back" and "bar2" horizontally to the screen ratio,
 * then after 0.1 s loads the scene named by the tolev key asynchronously. Update holds the view
 * zoom at 0 every frame.
 */
using UnityEngine;

public class empsL : MonoBehaviour {
	public Texture2D[] levs;
	// Use this for initialization
	void Start () {
		OT.view.zoom = 0.0f;
		
		// At 4:3 the factor is 1; at 16:9 it is about 1.33.
		float aspectScale = ( (float)Screen.width / (float)Screen.height ) * 768f / 1024f;
		GameObject element = GameObject.Find("back");
		element.GetComponent<OTSprite>().size = new Vector2(aspectScale * element.GetComponent<OTSprite>().size.x, element.GetComponent<OTSprite>().size.y);
	
		element = GameObject.Find("bar2");
		element.GetComponent<OTSprite>().size = new Vector2(aspectScale * element.GetComponent<OTSprite>().size.x, element.GetComponent<OTSprite>().size.y);
		Invoke("LL",0.1f);
	}
	
	void LL()
	{
	Application.LoadLevelAsync(PlayerPrefs.GetString("tolev"));
	
	}
	
	// Update is called once per frame
	void Update () {
		if(OT.view.zoom != 0)
		{
			OT.view.zoom = 0.0f;
		}
	}
}
