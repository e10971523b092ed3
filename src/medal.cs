/*
 * Pops a medal sprite to 61x111 over 0.1 s just after start, then activates aa as the tween ends;
 * sound effects are muted when "mSFX" is 1.
 */
using UnityEngine;

public class medal : MonoBehaviour {
    OTSprite sprite;
    float fc;
    public GameObject aa;
	// Use this for initialization
	void Start () 
    {
        sprite = GetComponent<OTSprite>();

        fc = 5.0f;
        if (PlayerPrefs.GetInt("mSFX") == 1)
        {
            gameObject.audio.volume = 0;
        }
        // Delays 0.01 s, then SP follows 0.1 s later, matching the tween length.
        Invoke("ZZ", 0.01f);
	}

    void ZZ()
    {
        (new OTTween(sprite, 0.1f, OTEasing.CubicIn)).Tween("size", new Vector2(61,111));
        Invoke("SP", 0.1f);
    }

    void SP()
    {
        aa.SetActive(true);
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
