using UnityEngine;

public class desondeath : MonoBehaviour {
	bool a = true;
	OTAnimatingSprite boom;
	ParticleSystem boom2;
	
	void Start () {
		// Sprite animation if present, otherwise the particle system.
		if(GetComponent<OTAnimatingSprite>())
		{
			boom = GetComponent<OTAnimatingSprite>();	
		}
		else
		{
			boom2 = particleSystem;
			a = false;
		}
	}
	/// <summary>
	/// The object removes itself when its animation or particles stop.
	/// </summary>
	void FixedUpdate () {
		if(a)
		{
			if(!boom.isPlaying)
			{
				Destroy(gameObject);	
			}
		}
		else
		{
			if(!boom2.isPlaying)
			{
				Destroy(gameObject);	
			}
		}
	}
}
