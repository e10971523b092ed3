using UnityEngine;

public class blinking : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Toggles every 25 ms.
        InvokeRepeating("inv", 0.025f, 0.025f);
	}
    void inv()
    {
        // While time scale is above 0.95 the label stays hidden; it blinks only when the game is
        // slowed or paused.
        if (guiText.enabled || Time.timeScale > 0.95f)
        {
            guiText.enabled = false;
        }
        else
        {
            guiText.enabled = true;
        }
    }
	// Update is called once per frame
	void Update () {
	
	}
}
