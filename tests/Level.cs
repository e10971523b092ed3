// Test-only builder of a playable level scene ("NELevel_<stage>_<level>"): the objects the level's
// scripts look up (Manager, HUD with levelInfo, the character with BodyLogic, JoyTest with JoystickN,
// its 25 reddots, Back/Front/Sky, score texts, the main camera) and the prefabs they load.
using System;
using UnityEngine;

/// <summary>What a loaded level holds; refilled each time its scene is (re)built.</summary>
public sealed class LevelScene
{
	public string Name;
	public Manager_CS Manager;
	public levelInfo Info;
	public BodyLogic Body;
	public JoystickN Joy;
	public Camera Camera;
	public GameObject Hud, Dots, WinScreen, LoseScreen;
	public GUIText Score;

	/// <summary>Presses the joystick and drags it by (dx, dy) world units, holding it 'hold' seconds;
	/// drags count from 1.5 s into the level, with the view at rest.</summary>
	public void Aim(float dx, float dy, float hold = 0.8f)
	{
		Vector2 p = Joy.GetComponent<OTSprite>().position;
		Vector3 s = OT.WorldToScreen(p);
		Host.Press(s.x, s.y);
		Vector3 t = OT.WorldToScreen(p + new Vector2(dx, dy));
		Host.Drag(t.x, t.y);
		Host.Seconds(hold);
	}
	/// <summary>Aims, releases and runs the frames up to the throw.</summary>
	public void Throw(float dx, float dy) { Aim(dx, dy); Host.Release(); Host.Frames(2); }
}

public static class Level
{
	/// <summary>The level being built or last built (extra builders read it).</summary>
	public static LevelScene Current;
	static GameObject explosion, smoke, bar, bluefire;
	static GameObject[] popups;

	/// <summary>Registers the level's scene, stores the stage and level as the level selection does,
	/// and loads it.</summary>
	public static LevelScene Load(int stage, int level, levelInfo.wepTypes[] weapons, Action extra = null)
	{
		LevelScene s = Register(stage, level, weapons, extra);
		PlayerPrefs.SetInt("stage_sel", stage - 1);
		PlayerPrefs.SetInt("curlev", level);
		Host.Load(s.Name);
		return s;
	}

	public static LevelScene Register(int stage, int level, levelInfo.wepTypes[] weapons, Action extra = null)
	{
		LevelScene s = new LevelScene { Name = "NELevel_" + stage + "_" + level };
		Host.Scene(s.Name, () => Build(s, weapons, extra));
		return s;
	}

	static OTAnimation Anim(string name, int frames) { return Scenes.Animation(name, frames); }
	static T Prefab<T>(string name, float w, float h) where T : OTSprite
	{
		T p = Scenes.Sprite<T>(name, 0, 0, w, h);
		Host.MakePrefab(p);
		return p;
	}

	static void Build(LevelScene s, levelInfo.wepTypes[] weapons, Action extra)
	{
		Current = s;
		GameObject cam = new GameObject("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -1000);
		s.Camera = cam.GetComponent<Camera>();

		// Shared prefabs: the points popups, explosion and smoke, the alien's bar and jet flame.
		popups = new GameObject[6];
		string[] pts = { "50", "100", "250", "500", "5000", "10000" };
		for (int i = 0; i < 6; i++) popups[i] = Prefab<OTAnimatingSprite>("poi" + pts[i], 60, 30).gameObject;
		explosion = Host.MakePrefab(new GameObject("explosion", typeof(ParticleSystem)));
		smoke = Host.MakePrefab(new GameObject("smoke", typeof(ParticleSystem)));
		OTSprite b = Scenes.Sprite<OTSprite>("bar_emp", 0, 0, 60, 8);
		Scenes.Sprite<OTSprite>("bar", 0, 0, 1, 8).transform.parent = b.transform;
		bar = Host.Prefab("bar_emp", b.gameObject);
		bluefire = Host.Prefab("bluefire", Prefab<OTSprite>("bluefire", 30, 60).gameObject);

		// HUD with the weapon icons' levelInfo under it.
		s.Hud = new GameObject("HUD", typeof(AudioSource), typeof(hude_manager));
		s.Info = new GameObject("LevelInfo").AddComponent<levelInfo>();
		s.Info.transform.parent = s.Hud.transform;
		s.Info.Weapons = weapons;
		s.Info.WeaponHUD = Prefab<OTSprite>("WeaponHUD", 30, 30);
		s.Info.normal = new Texture2D(); s.Info.fire = new Texture2D(); s.Info.ice = new Texture2D(); s.Info.bomb = new Texture2D();

		// The manager with the level music, and the end screens.
		s.Manager = new GameObject("Manager", typeof(AudioSource)).AddComponent<Manager_CS>();
		s.WinScreen = new GameObject("WinScreen"); s.WinScreen.SetActive(false);
		s.LoseScreen = new GameObject("LoseScreen"); s.LoseScreen.SetActive(false);
		s.Manager.winScreen = s.WinScreen; s.Manager.loseScreen = s.LoseScreen;

		// The character: body and arm sprites, their animations and the weapons.
		BodyLogic bl = s.Body = new GameObject("ShibShib").AddComponent<BodyLogic>();
		bl.gameManager = s.Manager;
		bl.body = Scenes.Sprite<OTAnimatingSprite>("body", 300, -250, 200, 300);
		bl.arm = Scenes.Sprite<OTAnimatingSprite>("arm", 320, -200, 100, 60);
		bl.rest = Anim("rest", 10); bl.pulling = Anim("pulling", 3); bl.armEmpty = Anim("armEmpty", 10);
		bl.pickupNormal = Anim("pickupNormal", 5); bl.pickupFire = Anim("pickupFire", 5); bl.pickupIce = Anim("pickupIce", 5); bl.pickupBomb = Anim("pickupBomb", 5);
		bl.armNormal = Anim("armNormal", 10); bl.armFire = Anim("armFire", 10); bl.armIce = Anim("armIce", 10); bl.armBomb = Anim("armBomb", 10);
		bl.pullingArmNormal = Anim("pullingArmNormal", 3); bl.pullingArmFire = Anim("pullingArmFire", 3); bl.pullingArmIce = Anim("pullingArmIce", 3); bl.pullingArmBomb = Anim("pullingArmBomb", 3);
		bl.throwAngleA = Anim("throwAngleA", 5); bl.throwAngleB = Anim("throwAngleB", 5); bl.throwAngleC = Anim("throwAngleC", 5); bl.throwAngleD = Anim("throwAngleD", 5); bl.throwAngleE = Anim("throwAngleE", 5);
		bl.weapNormal = Weapon("weapNormal");
		bl.weapFire = Weapon("weapFire");
		GameObject fire = new GameObject("Fire", typeof(SphereCollider), typeof(setFire));
		fire.collider.isTrigger = true;
		fire.transform.parent = bl.weapFire.transform;
		bl.weapIce = Weapon("weapIce");
		bl.weapIce.gameObject.AddComponent<iceScript>().iceSprite = Prefab<OTSprite>("iceShard", 80, 80);
		bl.weapBomb = Weapon("weapBomb");
		bl.weapBomb.gameObject.AddComponent<bombScript>().exploAnimation = Prefab<OTAnimatingSprite>("bombExplosion", 200, 200);

		// Scenery the joystick tints.
		foreach (string n in new[] { "Sky", "Back", "Front" }) Scenes.Sprite<OTSprite>(n, 0, 0, 2048, 768);

		// The joystick with its arm shadow, aimer and the 25 preview dots under one parent.
		JoystickN j = s.Joy = Scenes.Sprite<OTSprite>("JoyTest", 380, -250, 120, 120).gameObject.AddComponent<JoystickN>();
		j.GetComponent<OTSprite>().draggable = true;
		j.armSh = Scenes.Sprite<OTSprite>("armSh", 320, -200, 100, 60);
		j.aimer = Scenes.Sprite<OTSprite>("aimer", 300, -200, 200, 200);
		j.mainChar = bl.body; j.mainArm = bl.arm; j.bodlog2 = bl;
		s.Dots = new GameObject("Dots");
		for (int i = 0; i < 25; i++)
		{
			OTAnimatingSprite d = Scenes.Sprite<OTAnimatingSprite>("reddot", 0, 0, 10, 10);
			d.tag = "reddot";
			d.transform.parent = s.Dots.transform;
		}

		// Score texts: 12 GUITexts, the shown score (scoreAdder) at index 5.
		GameObject texts = new GameObject("ScoreTexts");
		for (int i = 0; i < 12; i++) new GameObject("text" + i, typeof(GUIText)).transform.parent = texts.transform;
		s.Score = texts.transform.GetChild(5).guiText;
		s.Score.text = "0";
		s.Score.gameObject.AddComponent<scoreAdder>();

		if (extra != null) extra();
	}

	/// <summary>A weapon prefab: a body with its sprite, weaponScript and a collider tagged "weapon".</summary>
	static Rigidbody Weapon(string name)
	{
		OTSprite w = Scenes.Sprite<OTSprite>(name, 0, 0, 40, 40);
		w.depth = -50;
		w.tag = "weapon";
		w.gameObject.AddComponent<AudioSource>();
		w.gameObject.AddComponent<BoxCollider>();
		w.gameObject.AddComponent<weaponScript>();
		Rigidbody r = w.gameObject.AddComponent<Rigidbody>();
		Host.MakePrefab(w);
		return r;
	}

	/// <summary>A breakable piece at a point: sprite, body, collider, sound and assetScript.</summary>
	public static assetScript Piece(string name, float x, float y, float w = 60, float h = 60, int states = 3)
	{
		OTSprite p = Scenes.Sprite<OTSprite>(name, x, y, w, h);
		p.gameObject.AddComponent<AudioSource>();
		p.gameObject.AddComponent<BoxCollider>();
		p.gameObject.AddComponent<Rigidbody>();
		assetScript a = p.gameObject.AddComponent<assetScript>();
		a.numStates = states;
		a.explosionPrefab = explosion.transform;
		a.poi50 = popups[0]; a.poi100 = popups[1]; a.poi250 = popups[2];
		a.poi500 = popups[3]; a.poi5000 = popups[4]; a.poi10000 = popups[5];
		return a;
	}

	/// <summary>An alien (tagged "alien") sitting at a point, with its hidden capsule and smoke.</summary>
	public static alienSc Alien(float x, float y)
	{
		assetScript a = Piece("alien", x, y, 80, 80);
		a.tag = "alien";
		new GameObject("Capsule").transform.parent = a.transform;
		alienSc al = a.gameObject.AddComponent<alienSc>();
		al.smoke2 = smoke.transform;
		al.smoke3 = smoke.transform;
		return al;
	}
}
