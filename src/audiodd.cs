using UnityEngine;

public class audiodd : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
		// mMusic 1 mutes the music. Otherwise it plays at full volume.
		if(PlayerPrefs.GetInt("mMusic",0)==1){
			GetComponent<AudioSource>().volume=0;	
		}else{
			GetComponent<AudioSource>().volume=1;
			GetComponent<AudioSource>().Play();
		}
	}
	
	// Update is called once per frame
	void Update () {
        
	}
}
