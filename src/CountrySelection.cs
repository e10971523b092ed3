using UnityEngine;

public class CountrySelection : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Takes the sending GameObject. The body runs no code.
	/// </summary>
	public void CountrySelected(GameObject sender)
	{
	}
}
