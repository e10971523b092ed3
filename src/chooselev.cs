/*
 * Level-select button that, on its first press, plays a sound, fades the blapla overlay to opaque
 * white and loads the emptyScene loader after the fade, leaving the target level in prefs.
 */
using UnityEngine;
using System;

public class chooselev : MonoBehaviour {
	public OTSprite buttDown;
	public AudioClip soundDown;
	public AudioClip soundUp;
	public int L;
	public bool enabledS = true;




	void Start(){
		GetComponent<OTSprite>().onInput = OnInput;
		buttDown.visible = false;

		if(!GetComponent<AudioSource>()){
			gameObject.AddComponent<AudioSource>();
		}
		if(PlayerPrefs.GetInt ("mSFX", 0) == 1) {
			GetComponent<AudioSource>().volume = 0;
		}else{
			GetComponent<AudioSource>().volume = 1;
		}
	}
	
	void Update (){

	}
	
	
	public void OnInput(OTObject owner){
		// The first press clears enabledS, so later presses are ignored.
		if(enabledS == false)
			return;
		if(Input.GetMouseButtonDown(0)) {

			enabledS = false;
			audio.clip = soundDown;
			buttDown.visible = true;
			audio.clip = soundDown;
			audio.Play();
			
			String levelName;

			if(PlayerPrefs.GetInt("stage_sel")+1 < 9999){
				// Example: stage_sel 0 and L 3 give NELevel_1_3.
				levelName = "NELevel_" + (PlayerPrefs.GetInt("stage_sel")+1) + "_" +L;
			}else{
				levelName = "NELevel_" + (PlayerPrefs.GetInt("stage_sel")+1) + "_" + L;
			}

			OTTween tweenA = new OTTween(GameObject.Find("blapla").renderer.material, 0.5f, OTEasing.Linear)
				.Tween("color", new Color(1,1,1,1));

			PlayerPrefs.SetString("emp", "emptySceneLoading2");
			PlayerPrefs.SetInt ("curlev", L);
			PlayerPrefs.SetString("tolev", levelName);

			// The half-second delay matches the fade tween's duration.
			Invoke("lod", 0.5f);


		}
	}

	void lod(){
		Application.LoadLevelAsync("emptyScene");
	}
}
