/*
 * Scales and positions a layer every frame from the camera's x and OT.view.zoom, like Back_Scale
 * but with an x origin set in the inspector and no per-level settings.
 */
using UnityEngine;

public class Back_ScaleNear : MonoBehaviour {

	public float speed = 0.5f; 
	float initX; 
	float initY; 
	float initXp;
	float initYp;
	public float origin; 

	// Use this for initialization
	void Start () {
		initX = this.transform.localScale.x;
		initY = this.transform.localScale.y;
		initXp = this.transform.position.x;
		initYp = this.transform.position.y;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		this.transform.localScale = new Vector3(initX + initX * OT.view.zoom * -0.5f, initY + initY * OT.view.zoom * -0.5f, this.transform.localScale.z);
		// x = origin + camera x * speed - 750 * zoom; y adds 100 * zoom to the start y.
		this.transform.position = new Vector3(-Camera.main.transform.position.x * -speed + origin + 750 * OT.view.zoom * -1f, initYp + 100 * OT.view.zoom, this.transform.position.z);
	}
}
