using UnityEngine;

/// <summary>
/// Both limits are stored here; nothing in this class reads them.
/// </summary>
public class LimitDragging : MonoBehaviour {
	
	public float topLimit;
	public float bottomLimit;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
