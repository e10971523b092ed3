using UnityEngine;

/// <summary>
/// Empty behaviour with no logic; attaching it has no effect.
/// </summary>
public class server : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
