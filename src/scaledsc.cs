using UnityEngine;

public class scaledsc : MonoBehaviour {

    /// <summary>
    /// Diagonal in inches of 6 or more counts as a tablet, the same test as in press_pause.
    /// </summary>
    bool isTablet()
	{
		float height = Screen.width/(1.0f*Screen.dpi);
		float width = Screen.height/(1.0f*Screen.dpi); 
		double dia = Mathf.Sqrt(Mathf.Pow(height,2) + Mathf.Pow(width,2));
		if(dia >= 6)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

    void Start()
    {
		// Only screens wider than 10:7 get adjusted.
		if(((float)Screen.height / (float)Screen.width) < 0.7f)
		{
			bool OH_YEAH = Application.platform == RuntimePlatform.Android;
			
			// scale_f is 1, so the scale lines leave sizes unchanged.
			float scale_f  = 1;
			
			GameObject obj = gameObject;
			
			obj.transform.localScale = new Vector3(obj.transform.localScale.x * scale_f, obj.transform.localScale.y * scale_f, obj.transform.localScale.z);
			Debug.Log("LK");
			
			GameObject obj_1 = GameObject.Find("shibi");
			if(obj_1)
			{
				obj_1.transform.localScale = new Vector3(obj_1.transform.localScale.x * scale_f, obj_1.transform.localScale.y * scale_f, obj_1.transform.localScale.z);
				
				// Below 0.65, for example 16:9 = 0.5625, shibi sits at x 500.5 on Android and
				// 600.5 elsewhere; between 0.65 and 0.7 it sits at 457.5.
				if(Screen.height / (1.0f * Screen.width) < 0.65f)
				{
					if(OH_YEAH)
					{
						obj_1.transform.position = new Vector3(500.5f, -260.2f, 0.0f);
					}
					else
					{
						obj_1.transform.position = new Vector3(600.5f, -260.2f, 0.0f);
					}
				}
				else
				{
					obj_1.transform.position = new Vector3(457.5f, -260.2f, 0.0f);
				}
			}
				
		}
    }
    void Update()
    {

    }
}
