/*
 * Drives the main menu through its launch paths, its alien target, the joystick throw, the two
 * slide-out button menus, the panels and the play button, all against a scripted host. MenuScene
 * builds a scene out of sprites, button components and the named objects the menu scripts look up,
 * and re-registers that build every time Menu() is called. It keeps the created manager, joystick
 * and panels in fields so the tests can inspect them. Each test sets PlayerPrefs first, because
 * the menu reads them while it sets up. It then loads the scene, advances simulated time or
 * frames, and checks positions, sounds, saved keys and loaded scenes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using Xunit;
using Native = com.quaravel.shibshibwar.UnityPlayerNativeActivity;

// The main menu, its alien, its throw and its buttons. The scene is the example's menu
// plus the objects the buttons and the joystick look up.
public abstract class MenuScene : Game
{
	/// <summary>
	/// Reassigned by every Menu() build, so these always refer to the most recently loaded menu and
	/// never to an earlier one.
	/// </summary>
	protected mainMenuManager mm;
	protected OTSprite joy, playDown;
	protected GameObject achievements, leaders;

	/// <summary>
	/// Every sprite is 80 by 80 at the given point. The depth is z truncated to an int, so -5 gives
	/// depth -5 and any fraction is dropped.
	/// </summary>
	protected static OTSprite S(string name, float x, float y, float z = 0)
	{
		OTSprite s = Scenes.Sprite<OTSprite>(name, x, y, 80, 80);
		s.depth = (int)z;
		return s;
	}
	/// <summary>
	/// The pressed sprite shares the point and takes the name plus "Down". That is how the tests
	/// later find "sfxDown", "musicDown" or "LBDown" and check whether it shows.
	/// </summary>
	protected static buttonScript Button(string name, float x, float y)
	{
		buttonScript b = S(name, x, y).gameObject.AddComponent<buttonScript>();
		b.buttDown = S(name + "Down", x, y);
		return b;
	}
	protected static GameObject Obj(string name) { return GameObject.Find(name); }
	protected static OTSprite Spr(string name) { return Obj(name).GetComponent<OTSprite>(); }
	/// <summary>
	/// Taps wherever the named sprite currently sits on screen, so taps keep working after the
	/// menus slide their buttons and at every screen size the host is given.
	/// </summary>
	protected static void Tap(string name) { Vector3 p = OT.WorldToScreen(Spr(name).position); Host.Tap(p.x, p.y); }
	/// <summary>
	/// A panel starts 800 below the centre with its tween switched off. The tests read a local
	/// position of zero as the panel being up and a y of -800 as it being away.
	/// </summary>
	protected static GameObject Panel(string name)
	{
		GameObject g = new GameObject(name, typeof(TweenPosition));
		TweenPosition t = g.GetComponent<TweenPosition>();
		t.from = g.transform.localPosition = new Vector3(0, -800, 0);
		t.duration = 0.5f;
		t.enabled = false;
		return g;
	}

	/// <summary>
	/// Registers the build for the scene name and then loads it. Calling Menu again replaces the
	/// fields with the objects of the new build.
	/// </summary>
	protected void Menu(string scene = "MainMenu")
	{
		Host.Scene(scene, () =>
		{
			mm = Scenes.MainMenu();
			BodyLogic bl = mm.bodlog;
			// The thrown weapon must carry the "weapon" tag: in the trigger test an untagged
			// collider draws no scream. Its instances show up as "slipper(Clone)".
			GameObject w = new GameObject("slipper", typeof(Rigidbody), typeof(BoxCollider));
			w.tag = "weapon";
			bl.weapNormal = Host.MakePrefab(w).rigidbody;
			joy = S("JoyTest", -250, -200);
			joy.draggable = true;
			JoystickN j = joy.gameObject.AddComponent<JoystickN>();
			// The arm shadow starts 80 units left of the stick and the aimer exactly on it. The
			// stick drives the manager's own body and arm.
			j.inMainMenu = true; j.armSh = S("armShadow", -330, -200); j.aimer = S("aimer", -250, -200);
			j.mainChar = bl.body; j.mainArm = bl.arm; j.bodlog2 = bl;

			// Left settings menu (cog) and right social menu, their buttons stacked under them.
			OTSprite left = S("settings", -450, -330, -5);
			left.gameObject.AddComponent<press_left>();
			S("cog", -450, -330).transform.parent = left.transform;
			Button("sfx", -450, -330).isSFX = true;
			Button("music", -450, -330).isMusic = true;
			Button("mail", -450, -330).isMail = true;
			// "vid" starts 10 units lower than the other buttons. The tests expect it at -140 once
			// the menu is open and back at -340 once it is closed.
			Button("vid", -450, -340);
			S("social", 450, -330, -5).gameObject.AddComponent<pressright>();
			Button("fb", 450, -330).isFB = true;
			Button("GC", 450, -330).isGC = true;
			Button("LB", 450, -330).isLB = true;
			// The tweet button sits apart from the social stack, so a tap reaches it without
			// opening that menu first.
			Button("tw", 300, 300).isTW = true;
			// Hidden as built. The close test shows it appearing only while the social menu is
			// open and the connected flag is set.
			S("fb3", 450, -330).visible = false;
			achievements = Panel("QuaravelAchievements");
			leaders = Panel("QuaravelLeaderboards");
			// The table's single row gives the leaderboard something to clear. The panels test
			// expects no children once the leaderboard has opened.
			GameObject table = new GameObject("Table", typeof(UIScrollView), typeof(UIGrid));
			new GameObject("row").transform.parent = table.transform;
			foreach (string t in new[] { "GlobalButton", "FriendsButton" })
				new GameObject(t + "Sprite", typeof(UISprite)).transform.parent = new GameObject(t).transform;
			new GameObject("Plane", typeof(MeshRenderer));
			// "play" is looked up, not created here, so the menu manager's scene must already
			// contain it. Its pressed sprite is kept in playDown for the play tests.
			pressPlay p = Obj("play").AddComponent<pressPlay>();
			p.buttDown = playDown = S("playDown", 0, -300);
		});
		Host.Load(scene);
	}

	/// <summary>
	/// Found by its clone name. It returns null while no alien exists, which the respawn checks
	/// depend on.
	/// </summary>
	protected static GameObject Alien() { return Obj("alien(Clone)"); }
}

public class MenuMainTests : MenuScene
{
	[Fact]
	public void LaterLaunchSetsUpAndAThrowHitsTheAlienWhichComesBack()
	{
		// Setting "First Time" to 752, the value the menu itself writes after the intro (see the
		// next test), makes this a later launch with no movie.
		PlayerPrefs.SetInt("First Time", 752);
		PlayerPrefs.SetInt("FTO", 1);
		PlayerPrefs.SetInt("mMusic", 1);
		Host.ScreenWidth = 1136; Host.ScreenHeight = 640; Host.ScreenDpi = 326;
		Menu();
		Assert.Null(Host.MoviePlaying);
		// With a 1136 by 640 screen the background width is 1024 × 1136 / 640 × 0.75 = 1024 ×
		// 1.775 × 0.75 = 1363.2, within one unit.
		Assert.Equal(1024 * 1136 / 640f * 0.75f, Spr("background").size.x, 1);
		Assert.Equal(new Vector3(1.5f, 1.5f, 1), Obj("right part").transform.localScale);
		Assert.Equal(421.7f, Obj("right part").transform.localPosition.x, 2);
		Assert.Same(mm.bodlog.pickupNormal, mm.bodlog.body.animation);
		Assert.Same(mm.bodlog.weapNormal, mm.bodlog.curW);

		// Three seconds are enough for the alien to appear with exactly one sound. Because mMusic
		// is 1 (muted), the social button's click still plays at full volume.
		Host.Seconds(3);
		Assert.Equal(1f, Obj("social").audio.volume);   // music off leaves the clicks on
		Assert.Equal(new Vector2(-364.1856f, 151.4923f), Alien().GetComponent<OTSprite>().position);
		Assert.Equal(1, Alien().audio.playCount);

		// Pull the joystick to the right and let go: the slipper flies.
		Vector3 p = OT.WorldToScreen(joy.position);
		Host.Press(p.x, p.y);
		Host.Drag(p.x + 80, p.y - 40, 10);
		Host.Release();
		Host.Frames(2);
		GameObject slipper = Obj("slipper(Clone)");
		Assert.True(slipper.rigidbody.velocity.x < 0);
		Assert.Equal(1, PlayerPrefs.GetInt("nThrows"));

		GameObject alien = Alien();
		// A hit makes the alien compare false (destroyed). It stores 100 under "known" and
		// "unlocking", reports the same to the achievement progress, spawns an explosion and plays
		// the glass and laugh sounds in that order.
		Host.Contact(slipper.collider, alien.collider, 30);
		Host.Frame();
		Assert.False(alien);
		Assert.Equal(100f, PlayerPrefs.GetFloat("known"));
		Assert.Equal(100f, PlayerPrefs.GetFloat("unlocking"));
		Assert.Equal(100, GameCenterPlatform.Progress["known"]);
		Assert.NotNull(Obj("explosion(Clone)"));
		Assert.Equal(new[] { "exploGlass", "man_laugh" }, OTSound.Played.Select(s => s.name));
		// The next alien is absent 2.9 s after the hit and present by 3.1 s.
		Host.Seconds(2.9f);
		Assert.Null(Alien());
		Host.Seconds(0.2f);
		Assert.NotNull(Alien());
	}

	[Fact]
	public void FirstLaunchPlaysTheIntroAndSetsUpOnResumeWithTheAchievementAfter49Seconds()
	{
		// With no "First Time" key the menu plays the intro movie first and builds nothing until
		// the movie ends.
		PlayerPrefs.SetInt("FTO", 1);
		Menu();
		Assert.Equal("Intro_blackTrans_1.mp4", Host.MoviePlaying);
		Host.Seconds(10);
		Assert.Null(Alien());
		// Ending the movie after only 10 seconds sets up the menu and writes 752 to "First Time".
		// It does not grant the intro achievement.
		Host.EndMovie();
		Assert.NotNull(Alien());
		Assert.False(PlayerPrefs.HasKey("intro"));
		Assert.Equal(752, PlayerPrefs.GetInt("First Time"));
		// Later resumes do not set the menu up again.
		Host.Pause(); Host.Resume(); Host.Frame();
		Assert.Single(Object.FindObjectsOfType<alienMM>());

		PlayerPrefs.DeleteKey("First Time");
		Menu();
		// Watching for 50 seconds, more than 49, before the movie ends grants "intro" both in
		// PlayerPrefs and in the achievement progress.
		Host.Seconds(50);
		Host.EndMovie();
		Assert.NotNull(Alien());
		Assert.Equal(100f, PlayerPrefs.GetFloat("intro"));
		Assert.Equal(100, GameCenterPlatform.Progress["intro"]);

		// The video button replays the intro; watched from the bought menu it counts at once.
		PlayerPrefs.DeleteKey("intro");
		Menu("MainMenuBUY");
		// Another button's press plays no movie, so returning to the app after it counts nothing.
		Tap("social"); Host.Seconds(0.5f);
		Tap("fb");
		Host.Pause(); Host.Resume();
		Assert.False(PlayerPrefs.HasKey("intro"));
		// With playVid set, the video button plays the intro, and in the bought menu ending it
		// grants the achievement however short the viewing.
		Obj("vid").GetComponent<buttonScript>().playVid = true;
		Tap("settings"); Host.Seconds(0.5f);
		Tap("vid"); Host.Frame();
		Assert.Equal("Intro_blackTrans_1.mp4", Host.MoviePlaying);
		Host.EndMovie();
		Assert.Equal(100f, PlayerPrefs.GetFloat("intro"));
	}

	[Fact]
	public void LayoutFollowsPlatformAndAspectAndBackQuitsOnAndroid()
	{
		PlayerPrefs.SetInt("First Time", 752);
		Host.Platform = RuntimePlatform.IPhonePlayer;
		Host.ScreenWidth = 1136; Host.ScreenHeight = 640;
		Menu();
		// On iPhone at 1136 by 640 the play button's x scale is 1.5 × 200 = 300, and the left part
		// moves to -521.7. Escape does not quit on this platform.
		Assert.Equal(1.5f, Obj("play").transform.localScale.x / 200, 3);
		Assert.Equal(-521.7f, Obj("left part").transform.localPosition.x, 2);
		Host.Key(KeyCode.Escape);
		Assert.False(Host.QuitRequested);

		// An Android tablet at 4:3 keeps the panels as built.
		Host.Platform = RuntimePlatform.Android;
		// At 4:3 on an Android tablet the left part keeps a scale of one and the origin, and
		// Escape asks the app to quit.
		Host.ScreenWidth = 1024; Host.ScreenHeight = 768; Host.ScreenDpi = 132;
		Menu();
		Assert.Equal(Vector3.one, Obj("left part").transform.localScale);
		Assert.Equal(Vector3.zero, Obj("left part").transform.localPosition);
		Host.Key(KeyCode.Escape);
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void TheTriggerScreamsOnceAtAWeaponAndWithholdsUnlockingWhileScreaming()
	{
		PlayerPrefs.SetInt("First Time", 752);
		// mSFX 1 means sound effects are muted (the mute test shows the toggle writing 1). So the
		// alien and the social button sit at volume 0 and no OTSound plays, yet the trigger still
		// plays its scream.
		PlayerPrefs.SetInt("mSFX", 1);
		Menu();
		Host.Seconds(1);
		GameObject stone = new GameObject("stone", typeof(BoxCollider));
		GameObject slipper = new GameObject("slipper", typeof(BoxCollider));
		slipper.tag = "weapon";
		Collider trigger = Obj("Trigger").collider;
		// An untagged collider never starts the scream.
		Host.Contact(stone.collider, trigger, 1);
		Assert.False(trigger.audio.isPlaying);
		// Two weapon contacts in a row play the scream only once.
		Host.Contact(slipper.collider, trigger, 1);
		Host.Contact(slipper.collider, trigger, 1);
		Assert.Equal(1, trigger.audio.playCount);
		Assert.Equal(0f, Alien().audio.volume);
		Assert.Equal(0f, Obj("social").audio.volume);

		// A hit during the scream still writes "known" and spawns the explosion, but leaves
		// "unlocking" unset.
		Host.Contact(slipper.collider, Alien().collider, 10);
		Host.Frame();
		Assert.Equal(100f, PlayerPrefs.GetFloat("known"));
		Assert.False(PlayerPrefs.HasKey("unlocking"));
		Assert.NotNull(Obj("explosion(Clone)"));
		Assert.Empty(OTSound.Played);
		// The scream is armed again just before the next alien comes.
		Host.Seconds(2.6f);
		Host.Contact(slipper.collider, trigger, 1);
		Assert.Equal(2, trigger.audio.playCount);
	}

	[Fact]
	public void MenuMusicFollowsTheSavedMute()
	{
		// A scene holding only the ambient source. With mMusic 1 it is silent and stopped; with 0
		// it plays at full volume.
		Host.Scene("amb", () => new GameObject("amb", typeof(AudioSource), typeof(audiodd)));
		PlayerPrefs.SetInt("mMusic", 1);
		Host.Load("amb");
		Host.Frame();
		Assert.Equal(0f, Obj("amb").audio.volume);
		Assert.False(Obj("amb").audio.isPlaying);
		PlayerPrefs.SetInt("mMusic", 0);
		Host.Load("amb");
		Host.Frame();
		Assert.Equal(1f, Obj("amb").audio.volume);
		Assert.True(Obj("amb").audio.isPlaying);
	}

	[Fact]
	public void TheIntroSceneGoesToTheMenuOnceTheMovieHasShown()
	{
		// playm2 plays the intro, but the scene waits until the renderer has been switched off and
		// then on again. Only then does it load the menu, and with "bought" set that is
		// MainMenuBUY.
		Host.Scene("intro", () => new GameObject("dd", typeof(MeshRenderer), typeof(playm2)));
		// A scene with nothing built, present only so it can be loaded.
		Host.Scene("MainMenuBUY", null);
		PlayerPrefs.SetInt("bought", 1);
		Host.Load("intro");
		Host.Frames(2);
		Assert.Equal("Intro_blackTrans_1.mp4", Host.MoviePlaying);
		Assert.Equal("intro", Application.loadedLevelName);
		Obj("dd").renderer.enabled = false;
		Host.Frame();
		Obj("dd").renderer.enabled = true;
		Host.Frame();
		Assert.Equal("MainMenuBUY", Application.loadedLevelName);
	}
}

public class MenuButtonTests : MenuScene
{
	/// <summary>
	/// xUnit creates a new instance for every test, so each of these starts as a later launch with
	/// no intro.
	/// </summary>
	public MenuButtonTests() { PlayerPrefs.SetInt("First Time", 752); }

	[Fact]
	public void MenusSlideOpenMuteOpenFacebookAndPlayLoadsLevelSelect()
	{
		Menu();
		// After 1.5 s the camera's music is playing.
		Host.Seconds(1.5f);
		AudioSource music = Obj("Main Camera").audio;
		Assert.True(music.isPlaying);
		Tap("settings");
		Host.Seconds(0.5f);
		// Opening settings moves sfx 100 and music 200 to the right, mail 100 up and vid 200 up
		// from its lower start.
		Assert.Equal(new Vector2(-350, -330), Spr("sfx").position);
		Assert.Equal(new Vector2(-250, -330), Spr("music").position);
		Assert.Equal(new Vector2(-450, -230), Spr("mail").position);
		Assert.Equal(new Vector2(-450, -140), Spr("vid").position);
		Tap("music");
		Assert.Equal(1, PlayerPrefs.GetInt("mMusic"));
		Assert.Equal(0f, music.volume);

		Tap("social");
		Host.Seconds(0.5f);
		// Opening the social menu moves fb 100 to the left, GC 200 up and LB 100 up.
		Assert.Equal(new Vector2(350, -330), Spr("fb").position);
		Assert.Equal(-130, Spr("GC").position.y, 3);
		Assert.Equal(-230, Spr("LB").position.y, 3);
		// fb and tw each open one page, recorded in tap order.
		Tap("fb");
		Tap("tw");
		Assert.Equal(new[] { "http://www.facebook.com/examplestudio", "http://www.twitter.com/examplestudio" }, Host.OpenedUrls);

		// The pressed sprite shows at once, and the level select loads half a second later.
		Tap("play");
		Assert.True(playDown.visible);
		Host.Seconds(0.5f);
		Assert.Equal(new[] { "MainMenu", "levelSelect" }, Host.LoadedScenes);
	}

	[Fact]
	public void MenusCloseAgainAndIgnoreTapsWhileAPanelIsUp()
	{
		// With the connected flag set, fb3 shows only while the social menu is open.
		PlayerPrefs.SetInt("ConnectedToQuaravel", 1);
		Menu();
		Host.Frame();
		Tap("settings"); Host.Seconds(0.5f);
		Tap("settings"); Host.Seconds(0.5f);
		Assert.Equal(new Vector2(-450, -330), Spr("sfx").position);
		Assert.Equal(new Vector2(-450, -340), Spr("vid").position);
		Tap("social"); Host.Seconds(0.5f);
		Assert.True(Spr("fb3").visible);
		Tap("social"); Host.Seconds(0.5f);
		Assert.False(Spr("fb3").visible);
		Assert.Equal(new Vector2(450, -330), Spr("LB").position);

		// With the achievements panel at the origin the menu counts a panel as up. Taps on
		// settings, social and play then move nothing and load no scene.
		achievements.transform.localPosition = Vector3.zero;
		Tap("settings"); Tap("social"); Tap("play"); Host.Seconds(0.6f);
		Assert.Equal(new Vector2(-450, -330), Spr("sfx").position);
		Assert.Equal(new Vector2(450, -330), Spr("fb").position);
		Assert.Equal(new[] { "MainMenu" }, Host.LoadedScenes);
	}

	[Fact]
	public void MuteTogglesSpareLoopsAndTheCameraComeBackAndAreRestoredAtStart()
	{
		Menu();
		Host.Frame();
		// A looping source the menu did not build. Muting sound effects leaves it, and the camera
		// music, at volume 1.
		GameObject loop = new GameObject("wind", typeof(AudioSource));
		loop.audio.loop = true;
		AudioSource trigger = Obj("Trigger").audio, music = Obj("Main Camera").audio;
		Tap("settings"); Host.Seconds(0.5f);
		Tap("sfx");
		Assert.Equal(1, PlayerPrefs.GetInt("mSFX"));
		Assert.Equal(0f, trigger.volume);
		Assert.Equal(1f, loop.audio.volume);
		Assert.Equal(1f, music.volume);
		Assert.True(Spr("sfxDown").visible);
		Tap("sfx");
		Assert.Equal(0, PlayerPrefs.GetInt("mSFX"));
		Assert.Equal(1f, trigger.volume);
		Assert.False(Spr("sfxDown").visible);
		// Two taps on music toggle it and return mMusic to 0.
		Tap("music"); Tap("music");
		Assert.Equal(0, PlayerPrefs.GetInt("mMusic"));

		// Saved mutes are applied when the menu starts again.
		Tap("music"); Tap("sfx");
		PlayerPrefs.Save();
		Restart();
		Menu();
		Host.Seconds(1.5f);
		Assert.Equal(0f, Obj("Main Camera").audio.volume);
		Assert.False(Obj("Main Camera").audio.isPlaying);
		Assert.Equal(0f, Obj("Trigger").audio.volume);
		Assert.True(Spr("musicDown").visible);
		Tap("settings"); Host.Seconds(0.5f);
		Tap("music");
		Assert.Equal(0, PlayerPrefs.GetInt("mMusic"));
		Assert.Equal(1f, Obj("Main Camera").audio.volume);
		Assert.True(Obj("Main Camera").audio.isPlaying);
	}

	[Fact]
	public void PanelsOpenWhenConnectedElseAskOrReportNoNetworkAndCreditsLoad()
	{
		Menu();
		Host.Frame();
		Tap("social"); Host.Seconds(0.5f);
		// Without the connected flag, GC shows an alert asking to connect. With no network, LB
		// shows the network error instead.
		Tap("GC");
		Assert.Equal(new[] { "showAchivementAlert" }, Native.Dialogs);
		Host.Reachability = NetworkReachability.NotReachable;
		Tap("LB");
		Assert.Equal("ShowNetworkErrorMsg", Native.OpenDialog);

		// Once connected, LB raises the leaders panel, clears the table's row and shows LBDown.
		PlayerPrefs.SetInt("ConnectedToQuaravel", 1);
		Tap("LB");
		Host.Seconds(1);
		Assert.Equal(0, Obj("Table").transform.childCount);
		Assert.Equal(Vector3.zero, leaders.transform.localPosition);
		Assert.True(Spr("LBDown").visible);
		// removeLeaders sends the panel back to -800, after which GC can raise the achievements
		// panel.
		Obj("LB").GetComponent<buttonScript>().removeLeaders();
		Host.Seconds(1);
		Assert.Equal(-800, leaders.transform.localPosition.y);
		Tap("GC");
		Host.Seconds(1);
		Assert.Equal(Vector3.zero, achievements.transform.localPosition);

		Obj("GC").GetComponent<buttonScript>().removeAchievements();
		Host.Seconds(1);
		Tap("settings"); Host.Seconds(0.5f);
		// mail loads the credits scene.
		Tap("mail");
		Assert.Equal("credits", Application.loadedLevelName);
	}

	[Fact]
	public void PlayFadesOutOnceAndLoadsTheBoughtLevelSelect()
	{
		PlayerPrefs.SetInt("bought", 1);
		// With "First Time" deleted, pressing play writes 752. The joystick is destroyed at once.
		PlayerPrefs.DeleteKey("First Time");
		Menu();
		Host.Frame();
		Material blur = Obj("Plane").renderer.material;
		AudioSource music = Obj("Main Camera").audio;
		Tap("play");
		// A second tap during the fade adds no load: only one levelSelectBUY follows MainMenu.
		// After 0.5 s the blur plane is white and the music is silent.
		Tap("play");
		Assert.False(Obj("JoyTest"));
		Assert.Equal(752, PlayerPrefs.GetInt("First Time"));
		Host.Seconds(0.5f);
		Assert.Equal(Color.white, blur.color);
		Assert.Equal(0f, music.volume);
		Assert.Equal(new[] { "MainMenu", "levelSelectBUY" }, Host.LoadedScenes);
	}
}
