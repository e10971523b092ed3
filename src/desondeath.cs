/*
 * Destroys its object once the explosion effect finishes: it uses the animating sprite when
 * present and the particle system otherwise, checked every physics step.
 */
using UnityEngine;

public class desondeath : MonoBehaviour {
	bool isSprite = true;
	OTAnimatingSprite boom;
	ParticleSystem boomParticles;
	
	void Start () {
		if(GetComponent<OTAnimatingSprite>())
		{
			boom = GetComponent<OTAnimatingSprite>();	
		}
		else
		{
			boomParticles = particleSystem;
			isSprite = false;
		}
	}
	void FixedUpdate () {
		if(isSprite)
		{
			if(!boom.isPlaying)
			{
				Destroy(gameObject);	
			}
		}
		else
		{
			if(!boomParticles.isPlaying)
			{
				Destroy(gameObject);	
			}
		}
	}
}
