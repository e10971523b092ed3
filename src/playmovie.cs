using UnityEngine;

/// <summary>
/// Holds unused video fields and does nothing.
/// </summary>
public class playmovie : MonoBehaviour {
	
	GUITexture videoGUItex;
	AudioSource movieAS;
	
	void Awake()
	{
		
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
