using UnityEngine;

public class flakesc : MonoBehaviour {
	public GameObject explosionPrefab;
	// Use this for initialization
	void Start () {
		
	}
	
	void OnCollisionEnter(Collision collision) {
		// Spawned at z -500 so the explosion draws in front.
		Transform exploTransform = Instantiate(explosionPrefab, new Vector3(transform.position.x,transform.position.y,-500f), Quaternion.identity) as Transform;
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	

	}
	
}
