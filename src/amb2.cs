/*
 * Plays one of two ambient clips at random times, first after 5 to 19 s and then every 10 to 29 s,
 * skipping a turn while one is playing. Once the manager reports the end, it cancels the loop and
 * fades the volume to 0 over 1 s.
 */
using UnityEngine;

public class amb2 : MonoBehaviour {


	public AudioClip ambs1;

	public AudioClip ambs2;

	public int t1;
	
	public int t2;

	Manager_CS gameMan;

	bool once =  true;
	// Use this for initialization
	void Start () {

		Invoke ("play1", Random.Range(5,20));
		gameMan = GameObject.Find ("Manager").GetComponent<Manager_CS> ();
	}

	void vol()
	{
	}
	void play1()
	{
		if(Random.Range(1f,2f)>1.5f)
		{
			audio.clip=ambs1;
		}else
		{
			audio.clip=ambs2;
		}
		if(!audio.isPlaying&&!gameMan.isEnd)
		{
			audio.Play ();
		}
		Invoke ("play1",Random.Range(10,30));
	}

	// Update is called once per frame
	void Update () {
		if (gameMan.isEnd && once) {
			once=false;
			CancelInvoke();
				new OTTween (audio, 1f, OTEasing.Linear)
					.Tween ("volume", 0);

		}
	}
}
