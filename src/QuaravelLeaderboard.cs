using UnityEngine;

/// <summary>
/// Holds one row's raw JSON values; score is shown as received.
/// </summary>
public class QuaravelLeaderboard : MonoBehaviour {

	public string nickname;
	public string score;
	public string date;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
