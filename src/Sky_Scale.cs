/*
 * Fits a backdrop sprite to the screen and view zoom. Start sets pivots, rewrites the Front
 * sprite's size, stores the squared width-to-height ratio relative to 4:3, and places the sprite
 * for some stages and levels; LateUpdate then rescales it every frame from that value and the
 * zoom.
 */
using UnityEngine;
using System;

public class Sky_Scale : MonoBehaviour
{

    private float aspectScale;
    private int yScaleOffset;
    // Use this for initialization
    void Start()
    {
        GetComponent<OTSprite>().pivot = OTObject.Pivot.BottomLeft;
        aspectScale = (float)Screen.width / (float)Screen.height * 768 / 1024;
        // Needs an active object named Front, or Find returns null and the next line throws.
        GameObject go = GameObject.Find("Front");
        go.GetComponent<OTSprite>().pivot = OTObject.Pivot.TopLeft;
        aspectScale = 1;
        go.GetComponent<OTSprite>().size = new Vector2(aspectScale * go.GetComponent<OTSprite>().size.x * aspectScale, go.GetComponent<OTSprite>().size.y);

        // At 16:9 this gives 16/9 × 768/1024 ≈ 1.333, which is then squared to ≈ 1.778.
        aspectScale = (float)Screen.width / (float)Screen.height * 768 / 1024;
        aspectScale *= aspectScale;
        if (transform.parent.name == "Stage_UAE")
        {
            GetComponent<OTSprite>().position = new Vector2(-292, 20);
        }
        if (transform.parent.name == "Stage_SAUDI")
        {
            GetComponent<OTSprite>().position = new Vector2(-312, 20);
        }
        if (transform.parent.name == "Stage_SAUDI")
        {
            GetComponent<OTSprite>().position = new Vector2(-312, 20);
        }
        if (transform.parent.name == "Stage_MOR")
        {
            GetComponent<OTSprite>().position = new Vector2(-312, 20);
        }
        // Checked last, so a NELevel_3_ level overrides any stage-based position set above.
        if (Application.loadedLevelName.StartsWith("NELevel_3_"))
        {
            GetComponent<OTSprite>().position = new Vector2(-312, 20);
        }
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Runs every frame to track zoom. At 4:3 with zoom 0 and yScaleOffset at 0, the scale is 1034.24 by
        // 775.68.
        transform.localScale = new Vector3((aspectScale * 1024 * 1.01f) + ((-1044.48f) * OT.view.zoom), yScaleOffset + 775.68f + ((-783.36f) * OT.view.zoom), 1);
    }
}
