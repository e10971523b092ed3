/*
 * Raises the number of flying birds toward numBirdsFlying by moving "bird"-tagged objects from
 * state 0 to state 1.
 */
using UnityEngine;

public class BirdManager : MonoBehaviour {

	public int numBirdsFlying; 
	private int cNumBirdsFlying; 

	private bird_script birdScript; 
	// Use this for initialization
	void Start () {
	
	}
	
	void Update () {
		if(cNumBirdsFlying<numBirdsFlying)
		{
		
			int num_to_birds = numBirdsFlying-cNumBirdsFlying;
			GameObject[] birds = GameObject.FindGameObjectsWithTag("bird"); 
			foreach(GameObject b in birds)
			{
				birdScript = (bird_script) b.GetComponent("bird_script"); 
				if(birdScript.state==0)
				{
					num_to_birds--; 
					birdScript.state++; 
				}
				if(num_to_birds==0)
				{
					break; 
				}
			}
			
			// The count is recorded even when too few idle birds were found, and lowering the
			// target does nothing.
			cNumBirdsFlying = numBirdsFlying; 
		}
	}
}
