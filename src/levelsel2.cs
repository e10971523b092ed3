using UnityEngine;

public class levelsel2 : MonoBehaviour {
	public Texture2D[] levs;
	// Use this for initialization
	void Start () {
	int stage = PlayerPrefs.GetInt("stage_sel");
	// levs must cover every stage_sel index.
	GameObject.Find("jordan_back").GetComponent<OTSprite>().texture = levs[stage];
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
