/*
 * Keeps a HUD object centred on the main camera and scaled by 1 minus the view zoom, but only
 * while the zoom stays above zLimit. Screens taller than 0.7 height/width, such as 768/1024 =
 * 0.75, use -1. Wider screens use -0.83, so below that zoom the HUD stops following.
 */
using UnityEngine;

public class hude_manager : MonoBehaviour {
	
	float zLimit;
	Vector3 oPos;
	Transform cameraTransform;
	public bool DO = false;
	// Use this for initialization
	void Start () {
		
		if(Screen.height / (Screen.width*1f) > 0.7f)
		{
			zLimit = -1f;
		}
		else
		{
			zLimit = -0.83f;
		}
		cameraTransform =  Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update () {

		if(OT.view.zoom > zLimit)
		{
			float corZoom = 2f - (OT.view.zoom + 1f);
			transform.position = new Vector3(cameraTransform.transform.position.x, cameraTransform.transform.position.y,0);
			transform.localScale = new Vector3(corZoom,corZoom,1f);
		}
		
	}
	
	/// <summary>
	/// REP places the object at OT.view.position rather than at the camera transform.
	/// </summary>
	void REP()
	{
			float corZoom = 2f - (OT.view.zoom + 1f);
			transform.position = new Vector3(OT.view.position.x, OT.view.position.y,0);
			transform.localScale = new Vector3(corZoom,corZoom,1f);
	}
}
