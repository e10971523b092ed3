using UnityEngine;

public class pressPG : MonoBehaviour {
	
	Manager_CS mm;
	public GUITexture gg;
	
	// Use this for initialization
	void Start () {
		
		
		mm = GameObject.Find("Manager").GetComponent<Manager_CS>();
		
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
			mm.externalPerm = false;
			
			GameObject.Find("pause button2").GetComponent<press_pause>().pullDownPause();
			
			Debug.Log ("D");
		
		}
		
		else if(Input.GetMouseButtonDown(0) )
        {
            mm.externalPerm = true;
			
			Debug.Log ("A");
        }
		
	}
}
