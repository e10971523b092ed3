/*
 * Blows the object up to scale 333 and fades its material from opaque white to transparent black
 * over 0.5 s, either immediately or 0.1 s later if imm is set.
 */
using UnityEngine;

public class makesmall : MonoBehaviour {

	public bool imm;

	void Start () {
        if (imm)
        {
            Invoke("S", 0.1f);
        }
        else
        {
            S();
        }
        
	}

    void S()
    {
        gameObject.transform.localScale = new Vector3(333, 333, 333);
        renderer.material.color = new Color(1,1,1,1);
        (new OTTween(renderer.material, 0.5f, OTEasing.Linear)).Tween("color", new Color(0, 0, 0, 0));
    }
	
	
}
