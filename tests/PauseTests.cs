/*
 * Exercises the pause menu of a level: its slide-in, the time stop, the guards on the back key and
 * app pause, the music and sound toggles, the scene changes from Replay, Select and Next, the
 * tweet conditions and the rank tabs. Overlay builds the pause button and an inactive overlay
 * under the HUD inside every level build. The buttons are placed 768 units up, so they stand where
 * they should once the panel has slid to the origin. Tap works in world units relative to the
 * view, so the fixed coordinates of the buttons can be reused across level loads. The static
 * fields are overwritten by every load and always point at the newest level.
 */
using com.mivirix.iab;
using UnityEngine;
using Xunit;
using W = levelInfo.wepTypes;

// The pause menu.
public class PauseTests : Game
{
	static press_pause pp;
	static GameObject pauser, back;
	static OTSprite black;

	static OTSprite Sprite(string name, float x, float y, float w = 100, float h = 100) { return Scenes.Sprite<OTSprite>(name, x, y, w, h); }
	/// <summary>A menu button (its pressed sprite as child), placed where it shows once the panel is down.</summary>
	static pressPauser Button(string name, float x, float y, Transform parent)
	{
		// The sprite sits 768 above its final place, so its offset under the panel, which starts
		// at 768, is exactly (x, y). Example: Close at (-300, 200) is tapped at (-300, 200) once
		// the panel is down.
		OTSprite b = Sprite(name, x, y + 768);
		Sprite(name + "Down", x, y + 768).transform.parent = b.transform;
		b.transform.parent = parent;
		pressPauser p = b.gameObject.AddComponent<pressPauser>();
		// Every button starts with no role; the caller then sets exactly one flag, so Close
		// overrides this false.
		p.isClose = false;
		return p;
	}

	/// <summary>The pause button, and under the HUD the inactive overlay: the black backdrop and the
	/// panel waiting above the screen with its buttons, the Music/SFX places and their prefabs.</summary>
	static void Overlay()
	{
		LevelScene s = Level.Current;
		// The level music loops, and the toggle test expects it to resume after unmuting.
		s.Manager.audio.loop = true;
		pp = Sprite("pause button2", -450, 330, 60, 60).gameObject.AddComponent<press_pause>();
		pp.buttDown = Sprite("pauseDown", -450, 330, 60, 60);
		pauser = new GameObject("Pauser");
		pp.pauser = pauser;
		pauser.transform.parent = s.Hud.transform;
		// The black backdrop is half transparent while paused and clear again after closing.
		black = Sprite("Back_Black-1", 0, 0, 1024, 768);
		black.transform.parent = pauser.transform;
		back = Sprite("Pause Back", 0, 768, 800, 600).gameObject;
		back.AddComponent<AudioSource>();
		back.transform.parent = pauser.transform;
		Transform t = back.transform;
		Button("Close", -300, 200, t).isClose = true;
		Button("Replay", -100, 200, t).isReplay = true;
		Button("Select", 100, 200, t).isSelect = true;
		Button("Next", 300, 200, t).isNext = true;
		Button("TW", -300, 0, t).isTW = true;
		Button("WorldRank", -100, 0, t).isWRanking = true;
		Button("FriendsRank", 100, 0, t).isFRanking = true;
		// The Music and SFX prefabs are built as buttons with no parent. The sprites named the
		// same, placed 568 up under the panel, end 200 below the centre once it is down. That is
		// why the toggles are tapped at (-300, -200) and (-100, -200).
		Host.Prefab("Music", Button("Music", 0, 0, null).gameObject).GetComponent<pressPauser>().isMusic = true;
		Host.Prefab("SFX", Button("SFX", 0, 0, null).gameObject).GetComponent<pressPauser>().isSFX = true;
		Sprite("Music", -300, 568).transform.parent = t;
		Sprite("SFX", -100, 568).transform.parent = t;
		new GameObject("LoadingChar").transform.parent = t;
		GameObject users = new GameObject("users", typeof(UIGrid));
		new GameObject("row").transform.parent = users.transform;
		// The win screen is disabled but holds the user grid with one "row", which the rank tabs
		// keep or remove.
		QuaravelWinScreen win = new GameObject("winStuff").AddComponent<QuaravelWinScreen>();
		win.users = users;
		win.enabled = false;
		// Inactive until the pause button activates it.
		pauser.SetActive(false);
	}

	/// <summary>
	/// One alien at (-300, -200), then the overlay. A level built with Overlay alone has no alien
	/// and counts as finished.
	/// </summary>
	static void WithAlien() { Level.Alien(-300, -200); Overlay(); }
	static LevelScene Load(int level)
	{
		// Country 1 with two normal weapons. 1.6 s lets the level start before a test taps
		// anything.
		LevelScene s = Level.Load(1, level, new[] { W.Normal, W.Normal }, WithAlien);
		Host.Seconds(1.6f);
		return s;
	}
	static void Tap(float x, float y) { Vector3 p = OT.WorldToScreen(OT.view.position + new Vector2(x, y)); Host.Tap(p.x, p.y); }
	/// <summary>
	/// 0.3 s is how long the slide takes before time stops.
	/// </summary>
	static void Pause() { Tap(-450, 330); Host.Seconds(0.3f); }

	[Fact]
	public void ThePauseButtonSlidesTheMenuInStopsTimeAndCloseResumes()
	{
		LevelScene s = Load(3);
		// During the slide time still runs, the joystick cannot be dragged and the Music toggle
		// already exists.
		Tap(-450, 330);
		Assert.True(pauser.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.False(s.Joy.GetComponent<OTSprite>().draggable);
		Assert.True(GameObject.Find("Music(Clone)"));
		Host.Seconds(0.3f);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(Vector3.zero, back.transform.localPosition);
		Assert.Equal(0.5f, black.alpha, 3);
		Assert.Equal(new Vector3(180, 58.5f, 1), GameObject.Find("Music(Clone)").transform.lossyScale);

		// Close restores time and dragging at once. After 0.6 s the backdrop is clear and the
		// panel sits at 1536, twice 768.
		Tap(-300, 200);
		Assert.Equal(1, Time.timeScale);
		Assert.True(s.Joy.GetComponent<OTSprite>().draggable);
		Host.Seconds(0.6f);
		Assert.Equal(0, black.alpha, 3);
		Assert.Equal(1536, back.transform.localPosition.y, 1);
	}

	[Fact]
	public void BackKeyAppPauseAndTheGuiTextureFollowTheirGuards()
	{
		LevelScene s = Load(3);
		Host.Platform = RuntimePlatform.IPhonePlayer;
		// On iPhone neither Escape nor an app pause outside a throw opens the menu.
		Host.Key(KeyCode.Escape);
		Host.Pause();                 // not during a throw
		Assert.False(pauser.activeSelf);
		Host.Platform = RuntimePlatform.Android;
		Host.Key(KeyCode.Escape);
		// On Android the first Escape pauses. A second Escape during the slide and a third while
		// paused leave the game paused.
		Host.Key(KeyCode.Escape);     // during the slide
		Host.Seconds(0.3f);
		Host.Key(KeyCode.Escape);     // while paused
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1152, black.size.y);
		Tap(-300, 200);
		Host.Seconds(1.1f);
		// An app pause during a throw does open the menu, and time stops after the slide.
		s.Throw(45, -60);
		Host.Pause();
		Host.Seconds(0.3f);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1728, black.size.y);
		Tap(-300, 200);

		// pressPG: a tap on its texture pulls the menu down, any other tap hands input back.
		s = Load(3);
		// A tap inside the texture rectangle, 900 to 1000 across and 0 to 100 up, pauses the game,
		// hides gg and takes external input away from the manager. A tap elsewhere gives that
		// input back.
		pressPG pg = new GameObject("pg", typeof(GUITexture)).AddComponent<pressPG>();
		pg.guiTexture.pixelInset = new Rect(900, 0, 100, 100);
		pg.gg = new GameObject("gg", typeof(GUITexture)).guiTexture;
		Host.Tap(950, 50);
		Assert.False(s.Manager.externalPerm);
		Assert.False(pg.gg.enabled);
		Host.Seconds(0.3f);
		Assert.Equal(0, Time.timeScale);
		Host.Tap(100, 100);
		Assert.True(s.Manager.externalPerm);
		Tap(-300, 200);

		// Once the level is over (no alien left) the pause shows no menu.
		Level.Load(1, 5, new[] { W.Normal }, Overlay);
		Host.Seconds(1.6f);
		Pause();
		Assert.False(pauser.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.True(GameObject.Find("HUD").GetComponent<hude_manager>().DO);
	}

	[Fact]
	public void MusicAndSoundTogglesMuteUnmuteAndStayMutedOnReplay()
	{
		LevelScene s = Load(3);
		Pause();
		AudioSource music = s.Manager.audio, alien = GameObject.Find("alien").audio;
		OTSprite m = GameObject.Find("Music(Clone)").GetComponent<OTSprite>();
		// Muting the music silences the manager and the HUD, leaves the alien at full volume and
		// shows the toggle's down child in place of the toggle. Unmuting reverses all of this and
		// restarts the HUD source.
		Tap(-300, -200);
		Assert.Equal(1, PlayerPrefs.GetInt("mMusic"));
		Assert.Equal(0, music.volume);
		Assert.Equal(0, s.Hud.audio.volume);
		Assert.Equal(1, alien.volume);
		Assert.False(m.visible);
		Assert.True(m.transform.GetChild(0).renderer.enabled);
		Tap(-300, -200);
		Assert.Equal(0, PlayerPrefs.GetInt("mMusic"));
		Assert.Equal(1, music.volume);
		Assert.Equal(1, s.Hud.audio.volume);
		Assert.True(s.Hud.audio.isPlaying);
		Assert.True(m.visible);
		Assert.False(m.transform.GetChild(0).renderer.enabled);

		Tap(-100, -200);
		Assert.Equal(1, PlayerPrefs.GetInt("mSFX"));
		Assert.Equal(0, alien.volume);
		Assert.Equal(1, music.volume);
		Tap(-100, -200);
		Assert.Equal(0, PlayerPrefs.GetInt("mSFX"));
		Assert.Equal(1, alien.volume);

		// Muted music stays off in the replayed level, and its toggle comes up muted.
		Tap(-300, -200);
		Tap(-100, 200);
		Assert.Equal(1, Time.timeScale);
		Host.Seconds(1.6f);
		Assert.False(s.Manager.audio.isPlaying);
		Pause();
		Assert.Equal(0, s.Manager.audio.volume);
		Assert.False(GameObject.Find("Music(Clone)").GetComponent<OTSprite>().visible);
	}

	[Fact]
	public void ReplaySelectAndNextLoadTheirScenes()
	{
		Host.Scene("emptyScene", () => new GameObject("empty", typeof(emps)));
		Host.Scene("emptySceneLoading3", () => { Sprite("back", 0, 0); Sprite("bar2", 0, 0); new GameObject("loading", typeof(empsL)); });
		Host.Scene("levelSelect", () => { });
		// Level 12 must be registered so that Next from 11 has a level to load.
		Level.Register(1, 12, new[] { W.Normal }, WithAlien);
		Load(11);
		Pause();
		// Each tap loads its own sequence, checked all at once below. Replay reloads 1-11. Select,
		// with "bought" set, goes through the two empty scenes to levelSelect2BUY.
		Tap(-100, 200);                 // Replay
		Host.Seconds(1.6f);
		Pause();
		PlayerPrefs.SetInt("bought", 1);
		Tap(100, 200);                  // Select
		Host.Seconds(0.4f);
		Load(11);
		Pause();
		Tap(300, 200);                  // Next
		Assert.Equal(12, PlayerPrefs.GetInt("curlev"));
		Host.Seconds(1.6f);
		Pause();
		// Next from the last level, 12, goes through the empty scenes to levelSelect and stores
		// stage_sel 1, with time running again.
		Tap(300, 200);                  // Next after level 12: the next stage
		Host.Seconds(0.4f);
		Assert.Equal(new[] { "NELevel_1_11", "NELevel_1_11", "emptyScene", "emptySceneLoading3", "levelSelect2BUY",
			"NELevel_1_11", "NELevel_1_12", "emptyScene", "emptySceneLoading3", "levelSelect" }, Host.LoadedScenes);
		Assert.Equal(1, PlayerPrefs.GetInt("stage_sel"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TheTweetNeedsAndroidOnlineAndAShownButtonAndTheRankTabsSwitch()
	{
		Store.Set("HIGH_SCORE_1_3", 700);
		Load(3);
		Pause();
		OTSprite tw = GameObject.Find("TW").GetComponent<OTSprite>();
		// The tweet is refused with no network, on iPhone, and while the button is half
		// transparent. Only the fourth attempt, on Android, online and fully opaque, posts one
		// tweet holding the current score 0 and the stored best of 700.
		Host.Reachability = NetworkReachability.NotReachable;
		Tap(-300, 0);
		Host.Reachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		Host.Platform = RuntimePlatform.IPhonePlayer;
		Tap(-300, 0);
		Host.Platform = RuntimePlatform.Android;
		tw.alpha = 0.5f;
		Tap(-300, 0);
		Assert.Empty(IAB.Tweets);
		tw.alpha = 1;
		Tap(-300, 0);
		Assert.Equal(new[] { "Check out my score in Level Jordan-3: 0 (Best: 700). Play ShibShib War now!" }, IAB.Tweets);

		// The friends tab starts selected; a tap on it does nothing, a tap on the other switches.
		pressPauser world = GameObject.Find("WorldRank").GetComponent<pressPauser>(), friends = GameObject.Find("FriendsRank").GetComponent<pressPauser>();
		// The friends tab starts selected, so tapping it keeps the row. The world tab removes the
		// row by the next frame, and tapping friends again moves the highlight back.
		Tap(100, 0);
		Assert.True(GameObject.Find("row"));
		Assert.True(friends.buttDownO.visible);
		Tap(-100, 0);
		Host.Frame();
		Assert.False(GameObject.Find("row"));
		Assert.True(world.buttDownO.visible);
		Assert.False(friends.buttDownO.visible);
		Tap(100, 0);
		Assert.False(world.buttDownO.visible);
		Assert.True(friends.buttDownO.visible);
	}
}
