using UnityEngine;

public class newscoresc : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Follows the view horizontally only and counters zoom as 1 - zoom.
		float corZoom = 2f - (OT.view.zoom + 1f);
		transform.position = new Vector3(OT.view.position.x, 0,0f);
		Debug.Log(OT.view.position.x);
		transform.localScale = new Vector3(corZoom,corZoom,1f);
	}
}
