/*
 * Trigger that acts only on colliders on layer 12. One with an assetScript that has not burned is
 * flagged to burn and given a small relative torque; otherwise, a collider tagged "rope" has its
 * grandparent object destroyed.
 */
using UnityEngine;

public class setFire : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent<assetScript>() && other.gameObject.layer == 12)
		{
			if(!(other.GetComponent<assetScript>().didBurn))
			{
				other.GetComponent<assetScript>().sBurn = true;
				other.rigidbody.AddRelativeTorque(new Vector3(0.1f,0.1f,0.1f));
			}
		}
		else if(other.tag == "rope" && other.gameObject.layer == 12)
		{
			Debug.Log("SH");
			Destroy(other.transform.parent.transform.parent.gameObject);
		}
	}
}
