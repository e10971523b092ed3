using UnityEngine;

public class followcam : MonoBehaviour {
	
	Vector2 pos;
	Transform cameraTransform;
	Vector3 cameraOrigin;
	OTTextSprite me;
	// Use this for initialization
	void Start () {
		me = GetComponent<OTTextSprite>();
		pos = me.position;
		cameraTransform =  Camera.main.transform;
	}
	
	void LateUpdate () {
	
		// cameraOrigin is never assigned, so it stays zero and the text keeps its start offset from the
		// camera.
		me.position = new Vector2(cameraTransform.position.x- cameraOrigin.x+pos.x, cameraTransform.position.y - cameraOrigin.y+pos.y);
	}
}
