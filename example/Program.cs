// The host's part: boots the game from its first scene as the engine does, runs its frames, and
// builds for each scene it reaches the objects that scene's scripts look up.
using System;
using UnityEngine;

public static class Scenes
{
	/// <summary>A sprite object at a world point, of the given size.</summary>
	public static T Sprite<T>(string name, float x, float y, float w, float h) where T : OTSprite
	{
		T s = new GameObject(name).AddComponent<T>();
		s.position = new Vector2(x, y);
		s.size = new Vector2(w, h);
		return s;
	}

	/// <summary>An animation asset of the given length in frames at 10 frames a second.</summary>
	public static OTAnimation Animation(string name, int frames)
	{
		OTAnimation a = new GameObject(name).AddComponent<OTAnimation>();
		a.fps = 10;
		a.frameCount = frames;
		Host.MakePrefab(a);
		return a;
	}

	/// <summary>Registers the scenes the host builds, with the quality levels the project has.</summary>
	public static void Register()
	{
		Host.QualityNames = new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic", "iPad2" };
		Host.Scene("StartGame", StartGame);
		Host.Scene("LoadingInit", LoadingInit);
		Host.Scene("MainMenu", () => MainMenu());
		Host.Scene("MainMenuBUY", () => MainMenu());
	}

	static void StartGame()
	{
		new GameObject("StartGame", typeof(StartGame));
		new GameObject("GameInstances", typeof(GameInstances));
		new GameObject("Quality", typeof(qualitySET));
	}

	static void LoadingInit()
	{
		Sprite<OTSprite>("Loading", 0, 0, 1024, 768).gameObject.AddComponent<loadinit>();
	}

	/// <summary>The menu: camera with its manager, the character, background, trigger, panels,
	/// play button and the alien prefab.</summary>
	public static mainMenuManager MainMenu()
	{
		GameObject body = new GameObject("ShibShib");
		BodyLogic bl = body.AddComponent<BodyLogic>();
		bl.body = Sprite<OTAnimatingSprite>("body", -350, -250, 200, 300);
		bl.arm = Sprite<OTAnimatingSprite>("arm", -330, -200, 100, 60);
		bl.rest = Animation("rest", 10);
		bl.pickupNormal = Animation("pickupNormal", 5);
		bl.armNormal = Animation("armNormal", 10);
		Sprite<OTSprite>("background", 0, 0, 1024, 768);
		GameObject trigger = new GameObject("Trigger", typeof(AudioSource), typeof(BoxCollider), typeof(alienScream));
		trigger.collider.isTrigger = true;
		new GameObject("right part");
		new GameObject("left part");
		Sprite<OTSprite>("play", 0, -300, 200, 100);

		OTAnimatingSprite alien = Sprite<OTAnimatingSprite>("alien", -364, 700, 120, 120);
		alien.gameObject.AddComponent<AudioSource>();
		alien.gameObject.AddComponent<BoxCollider>();
		alien.gameObject.AddComponent<Rigidbody>();
		alien.gameObject.AddComponent<alienMM>().explo1 = Host.MakePrefab(new GameObject("explosion"));
		Host.MakePrefab(alien);

		GameObject cam = new GameObject("Main Camera", typeof(Camera), typeof(AudioSource));
		cam.tag = "MainCamera";
		mainMenuManager mm = cam.AddComponent<mainMenuManager>();
		mm.bodlog = bl;
		mm.alien1 = alien.gameObject;
		mm.song = new AudioClip();
		return mm;
	}
}

public static class Program
{
	public static int Main()
	{
		Host.Reset();
		Scenes.Register();
		Host.SceneLoaded += name => Console.WriteLine("Scene loaded: " + name);
		Host.Load("StartGame");
		Host.Seconds(3);
		// On the first launch the menu plays the intro movie; the player watches it to the end.
		if (Host.MoviePlaying != null)
		{
			Console.WriteLine("Movie playing: " + Host.MoviePlaying);
			Host.EndMovie();
		}
		Host.Seconds(4);
		Console.WriteLine("Running: " + Application.loadedLevelName);
		Host.Quit();
		return 0;
	}
}
