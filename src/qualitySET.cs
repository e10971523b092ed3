/*
 * Selects the quality level named "iPad2" when it exists, then resets "bought" to 0.
 */
using UnityEngine;

public class qualitySET : MonoBehaviour {
	
	void Start () {
	
		string qualityName = "iPad2";
		for (var i = 0; i < QualitySettings.names.Length; i++) {   
			if (QualitySettings.names[i] == qualityName){
            QualitySettings.SetQualityLevel(i, true);
			}
		} 
		
		PlayerPrefs.SetInt("bought", 0);
		
	}
}
