/*
 * Scales and moves a background layer every frame from the camera's x position and OT.view.zoom,
 * shifting it by a fraction of the camera's movement. Start records the starting scale and y
 * position. On screens whose height-to-width ratio is below 0.65 it also applies settings for each
 * level: it resizes and moves the sibling "Front" object, picks a scale ratio, and sets the
 * Syriafix and Sudan_fix offsets, which LateUpdate adds to x and y. A few more offset changes then
 * depend on the parent's name.
 */
using UnityEngine;

public class Back_Scale : MonoBehaviour {

	public float speed = 0.5f; 
	float initX; 
	float initY; 
	float initXp;
	float initYp;
	/// <summary>
	/// Sudan_fix is added to y and Syriafix to x in LateUpdate; Start may overwrite either
	/// inspector value.
	/// </summary>
	public float Sudan_fix; 
	public int Syriafix; 

	// Use this for initialization
	void Start () {
		float ratio= ((float)Screen.width)/((float)Screen.height)*768/1024f;
		ratio=1 ; 
		if(Screen.width==1136) 
		{
			ratio=1; 
		}		

		initX = this.transform.localScale.x * ratio;
		initY = this.transform.localScale.y* ratio;
		// Only wide screens take the per-level settings: 1136x640 gives 0.56 and enters, while
		// 1024x768 gives 0.75 and keeps the inspector values.
		if(Screen.height/(1.0f*Screen.width)<0.65f)
		{
			// Each prefix ends in an underscore, so "NELevel_1_" does not match levels named
			// "NELevel_10_" or "NELevel_11_".
			if(Application.loadedLevelName.StartsWith ("NELevel_1_"))
			{
				transform.parent.FindChild("Front").transform.localScale=new Vector3(2457.6f,1165.2f,1);
				transform.parent.FindChild("Front").transform.localPosition=new Vector3(451.7f,511.2f,296.3852f);
				ratio = 1.1f; 
				Syriafix = 150; 
				Sudan_fix = 150;
				// Puts "Cat" at this object's OTSprite x and 20 units above its own current y.
				GameObject.Find("Cat").GetComponent<OTAnimatingSprite>().position=new Vector2(gameObject.GetComponent<OTSprite>().position.x,GameObject.Find("Cat").GetComponent<OTAnimatingSprite>().position.y+20);
				GameObject.Find("Level Animations Jordan").transform.FindChild("Woman").transform.localPosition = new Vector3(-303.3602f, 187.3495f,-794.945f);
			}
			else if(Application.loadedLevelName.StartsWith ("NELevel_3_"))
			{
				transform.parent.FindChild("Front").transform.localScale=new Vector3(2457.6f,1165.2f,1);
				transform.parent.FindChild("Front").transform.localPosition=new Vector3(456.7f,-74.2f,296.3852f);
				ratio = 1.1f; 
				Syriafix = 350; 
			}
			else if(Application.loadedLevelName.StartsWith ("NELevel_4_"))
			{
				transform.parent.FindChild("Front").transform.localScale=new Vector3(2457.6f,1165.2f,1);
				transform.parent.FindChild("Front").transform.localPosition=new Vector3(456.7f,510.2f,296.3852f);
				ratio = 1.1f; 
				Syriafix = 450;
				Sudan_fix = 50; 
			}
			else if(Application.loadedLevelName.StartsWith ("NELevel_5_"))
			{
				transform.parent.FindChild("Front").transform.localScale=new Vector3(2457.6f,1165.2f,1);
				transform.parent.FindChild("Front").transform.localPosition=new Vector3(456.7f,510.2f,296.3852f);
				ratio = 1.1f; 
				Syriafix = 450;
				GameObject.Find ("SyriaCorn").transform.localPosition = new Vector3(-194.9982f,-205.9962f,-40.22427f); 
				Destroy(GameObject.Find ("syriaShoe")); 
			}
			else if(Application.loadedLevelName.StartsWith ("NELevel_6_"))
			{
				transform.parent.FindChild("Front").transform.localScale=new Vector3(2457.6f,1165.2f,1);
				transform.parent.FindChild("Front").transform.localPosition=new Vector3(456.7f,-76.2f,296.3852f);
				ratio = 1.1f; 
				Syriafix = 250;
				Sudan_fix = 50; 
			}			
			else if(Application.loadedLevelName.StartsWith ("NELevel_7_"))
			{
				transform.parent.FindChild("Front").transform.localScale=new Vector3(2457.6f,1165.2f,1);
				transform.parent.FindChild("Front").transform.localPosition=new Vector3(456.7f,510.2f,296.3852f);
				ratio = 1.1f; 
				Syriafix = 450;
				Sudan_fix = 150; 
			}
			else if(Application.loadedLevelName.StartsWith ("NELevel_8_"))
			{
				transform.parent.FindChild("Front").transform.localScale=new Vector3(2457.6f,1165.2f,1);
				transform.parent.FindChild("Front").transform.localPosition=new Vector3(456.7f,510.2f,296.3852f);
				ratio = 0.9f; 
				Syriafix = 150; 
				Sudan_fix = 50;
			}
			else if(Application.loadedLevelName.StartsWith ("NELevel_9_"))
			{
				transform.parent.FindChild("Front").transform.localScale=new Vector3(2457.6f,1165.2f,1);
				transform.parent.FindChild("Front").transform.localPosition=new Vector3(456.7f,510.2f,296.3852f);
				ratio = 1.1f; 
				Syriafix = 500;
				Sudan_fix = 0; 
			}
			else if(Application.loadedLevelName.StartsWith ("NELevel_10_"))
			{
				// This level scales the existing "Front" by 1.1 and sets only its x, leaving ratio
				// and both offsets unchanged.
				transform.parent.FindChild("Front").transform.localScale=new Vector3(transform.parent.FindChild("Front").transform.localScale.x*1.1f,transform.parent.FindChild("Front").transform.localScale.y*1.1f,transform.parent.FindChild("Front").transform.localScale.z*1.1f);
				transform.parent.FindChild("Front").transform.localPosition=new Vector3(455f,transform.parent.FindChild("Front").transform.localPosition.y,transform.parent.FindChild("Front").transform.localPosition.z);
			}
			else if(Application.loadedLevelName.StartsWith ("NELevel_11_"))
			{
				transform.parent.FindChild("Front").transform.localScale=new Vector3(2457.6f,1165.2f,1);
				transform.parent.FindChild("Front").transform.localPosition=new Vector3(456.7f,510.2f,296.3852f);
				ratio = 1.1f; 
				Syriafix = 500;
				Sudan_fix = 0; 
			}
		}		
		// The ratio chosen above fixes the base scale used every frame, e.g. a localScale.x of
		// 2000 with ratio 1.1 gives initX 2200.
		initX = this.transform.localScale.x*ratio;
		initY = this.transform.localScale.y *ratio;
		initXp = this.transform.position.x;
		initYp = this.transform.position.y;
		// These checks run for every screen shape and depend on both the current offset and the
		// parent's name.
		if(Syriafix==300&&transform.parent.name=="Stage_SYRIA") 
		{
			Sudan_fix = 0; 
			Destroy(GameObject.Find ("syriaShoe")); 
		}
		if(Syriafix==0&&transform.parent.name=="Stage_UAE") 
		{
			Syriafix =150; 
		}
		if(Syriafix==200&&transform.parent.name=="Stage_SAUDI") 
		{
			Syriafix =200; 
			Sudan_fix = 100; 
		}
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// Scale is the base times (1 - 0.5 * zoom): zoom 0 keeps the base size and zoom 1 halves
		// it.
		this.transform.localScale = new Vector3(initX + initX * OT.view.zoom * -0.5f, initY + initY * OT.view.zoom * -0.5f, this.transform.localScale.z);
		// x = Syriafix + camera x * speed + 600 - 375 * zoom; with Syriafix 150, speed 0.5, camera
		// x 1000 and zoom 0 that is 1250. y adds Sudan_fix and 100 * zoom to the start y.
		this.transform.position = new Vector3(Syriafix-Camera.main.transform.position.x * -speed + 600 + 750 * OT.view.zoom * -0.5f, Sudan_fix+initYp + 100 * OT.view.zoom, this.transform.position.z);
	}
}
