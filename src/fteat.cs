/*
 * Each frame sets its scale to 1 minus the view zoom; zoom 0.25 gives 0.75.
 */
using UnityEngine;

public class fteat : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	void LateUpdate () {
		
		float corZoom = 2f - (OT.view.zoom + 1f);
		transform.localScale = new Vector3(corZoom,corZoom,1f);
	}
}
