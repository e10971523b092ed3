using UnityEngine;

public class pressPG : MonoBehaviour {
	
	Manager_CS manager;
	public GUITexture gg;
	
	// Use this for initialization
	void Start () {
		
		
		manager = GameObject.Find("Manager").GetComponent<Manager_CS>();
		
		gg.enabled = false;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		bool isTouching = false;
		
		if(Input.GetMouseButtonDown(0))
        {
            isTouching = gameObject.GetComponent<GUITexture>().HitTest(Input.mousePosition);
        }
		
		if(isTouching)
		{
			
			// A tap on this texture clears externalPerm and opens the pause menu.
			manager.externalPerm = false;
			
			GameObject.Find("pause button2").GetComponent<press_pause>().pullDownPause();
			
			Debug.Log ("D");
		
		}
		
		else if(Input.GetMouseButtonDown(0) )
        {
            manager.externalPerm = true;
			
			Debug.Log ("A");
        }
		
	}
}
