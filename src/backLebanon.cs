/*
 * Scales a background layer every frame so that it shrinks as the Orthello view zoom grows. Start
 * records the base position and the base scale. On screens whose height/width is under 0.65, in
 * levels named "NELevel_2_…", Start also adjusts the layout: it enlarges and moves the sibling
 * "Front", shifts this object 200 units right, repositions the Lebanon animation and "BirdsL", and
 * raises the base scale by 1.1. Bird layers get a quarter of the normal scale.
 */
using UnityEngine;

public class backLebanon : MonoBehaviour
{
    float initX;
    float initY;
    float initXp, initYp;
    public bool isBird;
    public float speed=0.5f;
    // Use this for initialization
    void Start()
    {
        float ratio = (float)Screen.width/ (float)Screen.height * 768f / 1024f ;
        ratio = 1f;
        initXp = transform.position.x;
        initYp = transform.position.y;
        GameObject.Find("Animation_Lebanon").transform.GetChild(0).GetComponent<OTAnimatingSprite>().position = new Vector2(1102.7f, -9.120712f);

        if(Screen.height / (1.0f * Screen.width)<0.65f && Application.loadedLevelName.StartsWith("NELevel_2_") && !isBird)
        {
            transform.parent.FindChild("Front").transform.localScale = new Vector3(2457.6f , 1165.2f, 1f);
            transform.parent.FindChild("Front").transform.localPosition = new Vector3(461.7f, 511.2f, 296.3852f);
            ratio = 1.1f;
            transform.position = new Vector3(transform.position.x+200,transform.position.y, transform.position.z);
            GameObject.Find("Animation_Lebanon").transform.GetChild(0).transform.localPosition = new Vector3(1101.133f , 34.879288f ,-83.12144f);
			GameObject.Find("BirdsL").transform.position = new Vector3(0f, 250f, 0f);
        }
        // The base scale includes the ratio, and LateUpdate multiplies the zoom factors onto these
        // values.
        initX = transform.localScale.x * ratio;
        initY = transform.localScale.y * ratio;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Width is initX*(2.5-0.5*zoom) and height is initY*(1.5-0.5*zoom). At zoom 1 that gives
        // 2×initX and 1×initY. The height reaches zero at zoom 3, and the width reaches zero at
        // zoom 5.
        if(!isBird)
        transform.localScale = new Vector3(initX * 2.5f + initX * OT.view.zoom * -0.5f, initY * 1.5f + initY * OT.view.zoom * -0.5f, transform.localScale.z);
        else
            transform.localScale = new Vector3(0.25f*(initX * 2.5f + initX * OT.view.zoom * -0.5f), 0.25f*(initY * 1.5f + initY * OT.view.zoom * -0.5f), transform.localScale.z);
    }
}
