/*
 * On screens whose height/width is below 0.7, multiplies this object's scale by scale_f, which is
 * 1 and so leaves it unchanged. It then places "shibi", if found, at y -260.2. Below a ratio of
 * 0.65, such as 16:9 at 0.5625, shibi's x is 500.5 on Android and 600.5 elsewhere; between 0.65
 * and 0.7, such as 3:2 at 0.667, it is 457.5.
 */
using UnityEngine;

public class scaledsc : MonoBehaviour {

    bool isTablet()
	{
		float width = Screen.width/(1.0f*Screen.dpi);
		float height = Screen.height/(1.0f*Screen.dpi); 
		double dia = Mathf.Sqrt(Mathf.Pow(width,2) + Mathf.Pow(height,2));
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
		if(((float)Screen.height / (float)Screen.width) < 0.7f)
		{
			bool isAndroid = Application.platform == RuntimePlatform.Android;
			
			float scale_f  = 1;
			
			transform.localScale = new Vector3(transform.localScale.x * scale_f, transform.localScale.y * scale_f, transform.localScale.z);
			Debug.Log("LK");
			
			GameObject shibi = GameObject.Find("shibi");
			if(shibi)
			{
				shibi.transform.localScale = new Vector3(shibi.transform.localScale.x * scale_f, shibi.transform.localScale.y * scale_f, shibi.transform.localScale.z);
				
				if(Screen.height / (1.0f * Screen.width) < 0.65f)
				{
					if(isAndroid)
					{
						shibi.transform.position = new Vector3(500.5f, -260.2f, 0.0f);
					}
					else
					{
						shibi.transform.position = new Vector3(600.5f, -260.2f, 0.0f);
					}
				}
				else
				{
					shibi.transform.position = new Vector3(457.5f, -260.2f, 0.0f);
				}
			}
				
		}
    }
    void Update()
    {

    }
}
