using UnityEngine;

public class followcam : MonoBehaviour {
	
	Vector2 pos;
	Transform poc;
	Vector3 pocs;
	OTTextSprite me;
	// Use this for initialization
	void Start () {
		me = GetComponent<OTTextSprite>();
		pos = me.position;
		poc =  Camera.main.transform;
	}
	
	void LateUpdate () {
	
		// pocs is never assigned, so it stays zero and the text keeps its start offset from the
		// camera.
		me.position = new Vector2(poc.position.x- pocs.x+pos.x, poc.position.y - pocs.y+pos.y);
	}
}
