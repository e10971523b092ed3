using UnityEngine;

public class blinking : MonoBehaviour {

	float nextBlink;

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
		// Invoke stops with time, so while the game is paused the toggle follows real time.
		if (Time.timeScale == 0 && Time.realtimeSinceStartup >= nextBlink) {
			nextBlink = Time.realtimeSinceStartup + 0.025f;
			inv();
		}
	}
}
