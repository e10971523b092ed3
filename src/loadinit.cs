/*
 * Tweens this object's sprite 400 units left over three seconds and sets two PlayerPrefs flags and
 * a marker, then after 0.1 seconds loads "MainMenuBUY" asynchronously when "bought" is 1, else
 * "MainMenu".
 */
using UnityEngine;
using System.Collections;

public class loadinit : MonoBehaviour
{
			private AsyncOperation levelLoad;

			protected IEnumerator CoroutinePlayMovie ()
			{
						Handheld.PlayFullScreenMovie ("jalbemex_logoAnimation_29Jan2013.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
						yield return new WaitForSeconds (0);
			}

			void Start ()
			{
			new OTTween (gameObject.GetComponent<OTSprite>(), 3, OTEasing.StrongInOut).Tween ("position", gameObject.GetComponent<OTSprite>().position - new Vector2(400,0));
						Invoke ("a", 0.1f);
			PlayerPrefs.SetInt ("FTO", 1); 	
			PlayerPrefs.SetInt ("FTGC", 1); 	

				
						
						firstTimeSetup ();
			}
			 void PM() {
			}
				void firstTimeSetup() {
					// Writes the marker only when the stored value differs, so later starts leave
					// it as it is.
					if (PlayerPrefs.GetInt("fTDUDE", 0) != 98765) {
						PlayerPrefs.SetInt("fTDUDE", 98765);
						
					}
				}

			void a() {
				if (PlayerPrefs.GetInt("bought",0) == 1)
					Application.LoadLevelAsync ("MainMenuBUY");
				else
					Application.LoadLevelAsync ("MainMenu");
			}
			void Update ()
			{
			}
}
