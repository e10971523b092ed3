/*
 * Builds a row of HUD sprites on start, one clone of the template per configured weapon, textured
 * by weapon type and placed relative to the parent's position; it also composes a high score key
 * from the stage and level prefs.
 */
using UnityEngine;

public class levelInfo : MonoBehaviour {
	public int highScore;
	public enum wepTypes {Fire, Ice, Normal, Bomb};
	public wepTypes[] Weapons;
	public OTSprite[] WeaponsSP;
	public OTSprite WeaponHUD;
	public Texture2D fire;
	public Texture2D normal;
	public Texture2D ice;
	public Texture2D bomb;
	public int scoreLev1=5000;
	public int scoreLev2=25000;
	public int scoreLev3=50000;
	// Use this for initialization
	void Start () {
		setupWeapons();
		// Stage index is shown one-based, so stage_sel 0 and curlev 3 give "HIGH_SCORE_1_3".
		string highScoreKey="HIGH_SCORE_" + (PlayerPrefs.GetInt("stage_sel")+1) + "_" + PlayerPrefs.GetInt("curlev");
		if(GameObject.Find("Scori2")) {
		}
	}
	void setupWeapons() {
		int count=0;
		WeaponsSP=new OTSprite[Weapons.Length];
		foreach (wepTypes wp in Weapons) {
			count+=1;
			OTSprite Hud = Instantiate(WeaponHUD) as OTSprite;
			if(wp == wepTypes.Fire) {
				Hud.image=fire;
			} else if(wp == wepTypes.Ice) {
				Hud.image=ice;
			} else if(wp == wepTypes.Bomb) {
				Hud.image=bomb;
			} else if(wp == wepTypes.Normal) {
				Hud.image=normal;
			}
			Hud.transparent=true;
			// Each slot sits 25 units right of the last; the first lands at parent x + 22.4, y −
			// 31.74.
			Hud.position=new Vector2(300+count*25+transform.parent.position.x-302.6f,-360+transform.parent.position.y - -328.26f);
			// count is incremented before use, so slots fill from index 0.
			WeaponsSP[count-1]=Hud;
			if(wp == wepTypes.Bomb) {
				// Only bomb icons get this fixed size.
				Hud.size=new Vector2(41,34);
			}
			Hud.depth=-200;
		}
	}
	// Update is called once per frame
	void Update () {
	}
}
