using UnityEngine;

/// <summary>
/// Only stores the "Point A" transform; nothing uses it yet.
/// </summary>
public class rayCastCh : MonoBehaviour {
	
	Transform pointA;
	// Use this for initialization
	void Start () {
	
		pointA = GameObject.Find("Point A").transform;
	
	}
	
	bool once = true;
	
	// Update is called once per frame
	void Update () {
	
	}
}
