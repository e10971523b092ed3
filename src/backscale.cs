/*
 * Start widens and heightens the "backgroundBUY" sprite by the screen aspect relative to 4:3.
 * Screens whose height/width is under 0.65 get a further 0.9 on the height.
 */
using UnityEngine;

public class backscale : MonoBehaviour
{

    void SW()
    {
    }
    public static AndroidJavaClass jc;
    // Use this for initialization
    void Start()
    {
        // For a 1920×1080 screen this is 1.778 × 0.75 ≈ 1.333, and on a 1024×768 screen it is
        // exactly 1.
        float scale = (float)Screen.width / (float)Screen.height * 768f/1024f;
        GameObject background=GameObject.Find("backgroundBUY");
        if (Screen.height / (1.0f * Screen.width) < 0.65f)
            background.GetComponent<OTSprite>().size = new Vector2(scale * background.GetComponent<OTSprite>().size.x, background.GetComponent<OTSprite>().size.y * scale*0.9f);
        else
            background.GetComponent<OTSprite>().size = new Vector2(scale * background.GetComponent<OTSprite>().size.x, background.GetComponent<OTSprite>().size.y * scale);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
