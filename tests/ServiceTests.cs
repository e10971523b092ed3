/*
 * Drives the leaderboard, achievement and store scenes through Host: each test registers a scene
 * builder with Host.Scene, loads it, advances frames or seconds, taps sprites or clicks buttons,
 * then checks the scene graph, PlayerPrefs, the save Store and what the service, Game Center,
 * billing and native classes recorded. ServiceGame holds the shared builders: camera, child
 * objects, two-sprite buttons, a leaderboard row prefab and helpers that read rows back as text.
 * Players and Picture seed the board entries and local picture files, so they have to run before
 * Host.Load.
 */
using System;
using System.IO;
using System.Linq;
using com.mivirix.iab;
using QuaravelIntegration;
using UnityEngine;
using Xunit;
using GC = UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform;
using Native = com.quaravel.shibshibwar.UnityPlayerNativeActivity;

// Leaderboards, achievements and the store, with the service parts of the menus and the pause menu.
public abstract class ServiceGame : Game
{
	// "<علي> ١٢" as shown: shaped, in display order, brackets mirrored, digits Western.
	protected const string Ali = "12 <\uFEF2\uFEE0\uFECB>";
	/// <summary>
	/// One shared texture instance, so a test can use Assert.Same to show that a connect button
	/// switched to exactly this image.
	/// </summary>
	protected static readonly Texture Connected = new Texture();

	/// <summary>
	/// Tagged MainCamera so Camera.main returns it; an AudioSource is added alongside the Camera.
	/// </summary>
	protected static GameObject Cam()
	{
		GameObject c = Make("Main Camera", typeof(Camera), typeof(AudioSource));
		c.tag = "MainCamera";
		return c;
	}
	/// <summary>
	/// A null parent leaves the object at the scene root, because a null Unity object converts to
	/// false in the if.
	/// </summary>
	protected static GameObject Obj(string name, Component parent = null, params Type[] t)
	{
		GameObject g = Make(name, t);
		if (parent) g.transform.parent = parent.transform;
		return g;
	}
	// An input sprite with an audio source and its pressed sprite as child 0.
	protected static T Button<T>(string name, float x) where T : Component
	{
		OTSprite s = Scenes.Sprite<OTSprite>(name, x, 0, 100, 100);
		s.gameObject.AddComponent<AudioSource>();
		// The pressed sprite is created second and parented under the button, which makes it child
		// 0, the child Down reads back.
		Scenes.Sprite<OTSprite>("down", x, 0, 100, 100).transform.parent = s.transform;
		// The behaviour is attached last, when the sprite, the audio source and child 0 already
		// exist.
		return s.gameObject.AddComponent<T>();
	}
	/// <summary>
	/// Switches the reachability the game sees between a local network and none; tests toggle it
	/// around taps and loads.
	/// </summary>
	protected static void Online(bool on) { Host.Reachability = on ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
	protected static OTSprite Down(Component c) { return c.transform.GetChild(0).GetComponent<OTSprite>(); }
	/// <summary>
	/// Converts the object's world position to screen coordinates and taps there, so the tap hits
	/// whatever the view shows at that point.
	/// </summary>
	protected static void Tap(Component c) { Vector3 p = OT.WorldToScreen(c.transform.position); Host.Tap(p.x, p.y); }
	/// <summary>
	/// Calls the button's OnClick directly rather than going through input, then runs one frame so
	/// its handlers have taken effect before the next assertion.
	/// </summary>
	protected static void Click(string name) { GameObject.Find(name).GetComponent<UIButton>().OnClick(); Host.Frame(); }

	/// <summary>
	/// Builds one cell whose rank, picture, name, score and background children are wired into its
	/// fields, then turns it into a prefab; Text later finds these children by the same names.
	/// </summary>
	protected static GameObject Row()
	{
		LeaderboardCell c = Make("user", typeof(LeaderboardCell)).GetComponent<LeaderboardCell>();
		c.rank = Obj("Rank", c, typeof(UILabel));
		c.picture = Obj("Picture", c, typeof(UISprite));
		c.name = Obj("Name", c, typeof(UILabel));
		c.score = Obj("Score", c, typeof(UILabel));
		c.background = Obj("Background", c, typeof(UISprite));
		return Host.MakePrefab(c);
	}
	/// <summary>
	/// A wrong part name makes FindChild return null, so the test fails with a null reference, not
	/// an assertion message.
	/// </summary>
	protected static string Text(Transform row, string part) { return row.FindChild(part).GetComponent<UILabel>().text; }
	/// <summary>
	/// Direct children only, in sibling order.
	/// </summary>
	protected static Transform[] Rows(GameObject grid) { return grid.transform.Cast<Transform>().ToArray(); }
	protected static string[] Names(GameObject grid) { return Rows(grid).Select(r => Text(r, "Name")).ToArray(); }
	/// <summary>
	/// Joins rank, name and score with single spaces: a row ranked "1." reads "1. name 1000", and a
	/// row with an empty rank label starts with a space.
	/// </summary>
	protected static string Line(Transform r) { return Text(r, "Rank") + " " + Text(r, "Name") + " " + Text(r, "Score"); }

	// Friends f0.. (f0 "<علي> ١٢") score 1000 down, the pictured ones with a picture on the service; others 5000 up.
	protected static void Players(int friends, int others, params int[] pictured)
	{
		// Friend i scores 1000 - i, so f0 leads the friends board at 1000 and f16 is last at 984;
		// true marks the entry as a friend, and only the pictured indexes carry picture bytes.
		for (int i = 0; i < friends; i++) Quaravel.AddEntry("f" + i, i == 0 ? "<علي> ١٢" : "friend " + i, 1000 - i, true, pictured.Contains(i) ? new byte[] { 137, 80 } : null);
		// Others score 5000 + i, so on the global board o2 (5002), o1 and o0 rank above every
		// friend.
		for (int i = 0; i < others; i++) Quaravel.AddEntry("o" + i, "other " + i, 5000 + i);
	}
	protected static void Picture(string id)
	{
		// WriteAllBytes does not create folders, so the folder is made first.
		Directory.CreateDirectory(Application.persistentDataPath);
		// The file is named after the entry id with a .PNG extension, the picture a row can show
		// from disk.
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, id + ".PNG"), new byte[] { 137, 80 });
	}
}

// The menu's leaderboard table and the win screen's rankings; the pause menu's connect and tabs.
public class ServiceLeaderboardTests : ServiceGame
{
	/// <summary>
	/// Static because the builders run inside Host.Scene callbacks and the tests read these objects
	/// after the load.
	/// </summary>
	static LeaderboardTable table;
	static QuaravelWinScreen win;
	static pressPauser world, friends, connect;

	/// <summary>
	/// Builds what the leaderboard button needs in the main menu: the fb3 sprite, the two panels
	/// parked low with idle tweens, the leaderboard button, the table with its row prefab and
	/// loading marker, and Global and Friends buttons wired to the table.
	/// </summary>
	static void Menu()
	{
		Cam();
		Scenes.Sprite<OTSprite>("fb3", -400, 0, 50, 50);
		foreach (string n in new[] { "QuaravelAchievements", "QuaravelLeaderboards" })
		{
			TweenPosition t = Obj(n, null, typeof(TweenPosition)).GetComponent<TweenPosition>();
			// The tween's start and the current position are the same point, y -800, so the panel
			// sits where the tween would begin.
			t.transform.localPosition = t.from = new Vector3(0, -800, 0);
			t.enabled = false;
		}
		buttonScript lb = Button<buttonScript>("leaderboards", 300);
		lb.isLB = true;
		lb.buttDown = Down(lb);
		table = Obj("Table", null, typeof(UIGrid), typeof(UIScrollView)).AddComponent<LeaderboardTable>();
		table.cell = Row();
		table.loadingChar = Obj("LoadingChar");
		foreach (string n in new[] { "Global", "Friends" })
		{
			GameObject g = Obj(n + "Button", null, typeof(TweenPosition), typeof(UIButton));
			g.GetComponent<TweenPosition>().enabled = false;
			Obj("Sprite", g.transform, typeof(UISprite));
			// EventDelegate binds by method name, so renaming getQuaravelGlobal or
			// getQuaravelPrivate on the table breaks these clicks at run time, not at compile
			// time.
			g.GetComponent<UIButton>().onClick.Add(new EventDelegate(table, n == "Global" ? "getQuaravelGlobal" : "getQuaravelPrivate"));
		}
	}

	/// <summary>
	/// Builds the level's win screen: three pressPauser buttons and the screen component wired to
	/// them, to its row grid and row prefab, and to its status objects.
	/// </summary>
	static void Win()
	{
		Cam();
		world = Button<pressPauser>("WorldRank", -300);
		friends = Button<pressPauser>("FriendsRank", -150);
		connect = Button<pressPauser>("Connect", 150);
		// No button closes the pause on press, and each gets exactly one role: world ranking,
		// friends ranking or connect.
		world.isClose = friends.isClose = connect.isClose = false;
		world.isWRanking = friends.isFRanking = connect.isQuaravel = true;
		win = Obj("winStuff").AddComponent<QuaravelWinScreen>();
		win.wRankButton = world.gameObject;
		win.fRankButton = friends.gameObject;
		win.connectButton = connect.gameObject;
		win.users = Obj("users", null, typeof(UIGrid), typeof(UIScrollView));
		win.user = Row();
		win.loadingChar = Obj("LoadingChar");
		win.connectMessage = Obj("connectMessage");
		win.plane = Obj("plane");
		win.noInternet = Obj("noInternet");
		// noInternet and the rows grid start hidden, so when Shown lists them the screen has
		// switched them on.
		win.noInternet.SetActive(false);
		win.users.SetActive(false);
		// Check is created but not assigned; Shown reads win.check, so the screen must fill that
		// field before Shown runs, or Shown throws.
		Obj("Check");
		win.connectedImage = Connected;
		win.connectImage = new Texture();
	}
	/// <summary>
	/// Lists the active parts in a fixed order, comma-joined, so "FriendsRank,users,Check" pins
	/// which status objects are on and which are off.
	/// </summary>
	static string Shown()
	{
		GameObject[] parts = { win.noInternet, win.connectMessage, win.loadingChar, win.fRankButton, win.users, win.check };
		return string.Join(",", parts.Where(g => g.activeSelf).Select(g => g.name));
	}

	[Fact]
	public void MenuLeaderboardPagesTheFriendsBoardAndSwitchesToGlobal()
	{
		// Already connected, so the board opens with no connect step.
		PlayerPrefs.SetInt("ConnectedToQuaravel", 1);
		// 17 friends make a first page of 15 rows plus a load-more row; friends 2 and 16 have
		// pictures on the service only, and friend 1 has one on disk only.
		Players(17, 3, 2, 16);
		Picture("f1");
		Host.Scene("MainMenu", Menu);
		Host.Load("MainMenu");
		Tap(GameObject.Find("leaderboards").transform);
		Host.Seconds(1);
		Transform[] rows = Rows(table.gameObject);
		// 15 cells for f0 to f14, then the load-more row as child 15.
		Assert.Equal(16, rows.Length);
		Assert.Equal("xLoadMore", rows[15].name);
		Assert.Equal("1. " + Ali + " 1000", Line(rows[0]));
		// f1's picture comes from the file Picture wrote.
		Assert.NotNull(rows[1].FindChild("f1").GetComponent<UITexture>().mainTexture);
		// Downloaded after the answer: f2's row takes its picture, f16's (page 2) stops nothing.
		Assert.NotNull(rows[2].FindChild("f2").GetComponent<UITexture>().mainTexture);
		Assert.False(table.loadingChar.activeSelf);

		Click("xLoadMore");
		// The second page holds the remaining two friends, cells 15 and 16, plus a 0LoadMore row
		// leading back; the names are sorted ordinally, so only the set is compared, not the
		// order.
		Assert.Equal(new[] { "0LoadMore", "cell00015", "cell00016" }, Rows(table.gameObject).Select(r => r.name).OrderBy(n => n, StringComparer.Ordinal));
		Click("0LoadMore");
		// Going back restores the 15 first-page cells and their load-more row.
		Assert.Equal(16, Rows(table.gameObject).Length);

		Click("GlobalButton");
		Host.Seconds(0.6f);
		// The global board ranks all 20 entries: o2, o1 and o0 score above every friend, so f0
		// with 1000 is fourth.
		Assert.Equal("1. other 2 5002", Line(table.transform.FindChild("cell00000")));
		Assert.Equal("4. " + Ali + " 1000", Line(table.transform.FindChild("cell00003")));
	}

	[Fact]
	public void WinScreenConnectsThenPagesFriendsAndSwitchesToWorld()
	{
		// No connected flag and no picture files, so the screen starts disconnected.
		Players(17, 3);
		// The only best score saved, which the later sync is expected to send.
		Store.Set("HIGH_SCORE_1_1", 300);
		Host.Scene("NELevel_1_1", Win);
		Host.Load("NELevel_1_1");
		Host.Frame();
		// Online but not connected: only the connect message is up.
		Assert.Equal("connectMessage", Shown());

		Tap(connect);
		// Connecting hides the message, shows the friends tab, the rows and the check, and swaps
		// the connect sprite's image.
		Assert.Equal("FriendsRank,users,Check", Shown());
		Assert.Same(Connected, connect.GetComponent<OTSprite>().image);
		Transform[] rows = Rows(win.users);
		Assert.Equal(16, rows.Length);
		Assert.Equal("1. " + Ali + " 1000", Line(rows[0]));
		Click("xLoadMore");
		// Names keeps row order: the second page starts with a Previous row, then friends 15 and
		// 16.
		Assert.Equal(new[] { "Previous", "friend 15", "friend 16" }, Names(win.users));
		Click("0LoadMore");
		Assert.Equal(16, Rows(win.users).Length);
		// The connect button's sync, a second later, sends the best-score total.
		Host.Seconds(1);
		// The player's own entry, found by PlayerId, now holds 300, the total of the one saved
		// best score.
		Assert.Equal(300, Quaravel.Entries.Single(e => e.identifier == Quaravel.PlayerId).score);

		Tap(world);
		// Only the world tab shows its pressed sprite after the tap.
		Assert.True(Down(world).visible && !Down(friends).visible);
		Host.Seconds(0.6f);
		Assert.Equal("1. other 2 5002", Line(Rows(win.users)[0]));
	}

	[Fact]
	public void WinScreenOfflineStaysEmptyAndAConnectedStartLoadsFriends()
	{
		// Two friends and one other, with friend 1's picture on disk.
		Players(2, 1);
		Picture("f1");
		Host.Scene("NELevel_1_1", Win);
		// Going offline before the load makes the screen start with only the no-internet note.
		Online(false);
		Host.Load("NELevel_1_1");
		Host.Frame();
		Assert.Equal("noInternet", Shown());
		Tap(connect);
		// A connect tap while offline adds the connect message and still shows no rows.
		Assert.Equal("noInternet,connectMessage", Shown());

		Online(true);
		// On the second load the network is back and the connected flag is set, so the screen
		// starts loading friends at once, with the loading marker up.
		PlayerPrefs.SetInt("ConnectedToQuaravel", 1);
		Host.Load("NELevel_1_1");
		Host.Frame();
		Assert.Equal("LoadingChar,FriendsRank,users,Check", Shown());
		Host.Seconds(1);
		// f0's display name shows as the shaped Ali text.
		Assert.Equal(new[] { Ali, "friend 1" }, Names(win.users));
		Assert.NotNull(Rows(win.users)[1].FindChild("f1").GetComponent<UITexture>().mainTexture);
		// Once the rows arrive, the loading marker is gone.
		Assert.Equal("FriendsRank,users,Check", Shown());
	}

	[Fact]
	public void QuaravelCallbackListsTheWholeBoard()
	{
		// 19 friends and 3 others make 22 entries, all listed as rows with no paging.
		Players(19, 3);
		Picture("o0");	// the third entry's picture, saved earlier by the native side
		Host.Scene("NELevel_1_1", () =>
		{
			Win();
			win.enabled = false;	// the rows come from QuaravelCallback alone
			Obj("callback").AddComponent<QuaravelCallback>().user = Row();
		});
		Host.Load("NELevel_1_1");
		Tap(world);
		Host.Seconds(0.6f);
		Transform[] rows = Rows(win.users);
		Assert.Equal(22, rows.Length);
		// Row 2 is o0 (5000), after o2 and o1, and shows the file written for it.
		Assert.NotNull(rows[2].FindChild("Picture").GetComponent<UITexture>().mainTexture);
		Assert.Equal(-8300f, win.users.transform.localPosition.x);
		// Row 3 is f0, and its rank label is empty, which gives the leading space.
		Assert.Equal(" " + Ali + " 1000", Line(rows[3]));
		// The first row's component carries o2's score as the string "5002".
		Assert.Equal("5002", rows[0].GetComponent<QuaravelLeaderboard>().score);
		Assert.False(win.loadingChar.activeSelf);
	}
}

// Game Center sync and the Quaravel milestones.
public class ServiceAchievementTests : ServiceGame
{
	[Fact]
	public void MenuSignsInToGameCenterAndSyncsOnce()
	{
		Scenes.Register();
		PlayerPrefs.SetInt("First Time", 752);
		PlayerPrefs.SetFloat("1_fire", 100);
		PlayerPrefs.SetFloat("10_alien", 40);
		Store.Set("HIGH_SCORE_1_1", 700);
		Store.Set("HIGH_SCORE_2_3", 300);
		Host.Load("MainMenu");
		Host.Frame();
		Assert.True(GC.Authenticated && GC.CompletionBanner);
		Assert.Equal(0, PlayerPrefs.GetInt("FTGC"));
		// Within three seconds of the load the sync sends each saved achievement value as
		// progress: 100 for the start achievement, and 1_fire and 10_alien as saved.
		Host.Seconds(3);
		Assert.Equal(100, GC.Progress["com.Jalbemex.Achievements.start_game"]);
		Assert.Equal(100, GC.Progress["1_fire"]);
		Assert.Equal(40, GC.Progress["10_alien"]);
		// The All board gets 700 + 300 = 1000, and each country board gets its level's best score;
		// Substring(38) drops the first 38 characters of each board id before the compare.
		Assert.Equal(new[] { "All 1000", "Jordan 700", "Lebanon 300" }, GC.Scores.Select(s => s.Key.Substring(38) + " " + s.Value).OrderBy(x => x));
		PlayerPrefs.SetFloat("1_ice", 100);
		Host.Seconds(3);
		// A value saved after the sync is not sent three seconds later, so the menu syncs once per
		// load.
		Assert.False(GC.Progress.ContainsKey("1_ice"));
	}

	[Fact]
	public void GameCenterNeedsSignInAndSyncRaisesOnlyWhatLags()
	{
		GameCenterSingleton gc = GameCenterSingleton.Instance;
		PlayerPrefs.SetFloat("1_fire", 100);
		// Before Initialize, sync, the UI calls and reports leave progress and screens empty, and
		// the report returns false.
		gc.SyncAchievements();
		gc.ShowAchievementUI();
		Assert.False(gc.ReportAchievementProgress("intro", 100));
		Assert.Empty(GC.Progress);
		Assert.Empty(GC.Screens);

		gc.Initialize();
		Assert.True(gc.ReportAchievementProgress("10_alien", 30));
		PlayerPrefs.SetFloat("10_alien", 60);
		// The sync raises 10_alien from the reported 30 to the saved 60, and sends 1_fire, which
		// was saved at 100 but never reported.
		gc.SyncAchievements();
		Assert.Equal(100, GC.Progress["1_fire"]);
		Assert.Equal(60, GC.Progress["10_alien"]);
		// Every other achievement complete: the sync awards fin_all.
		foreach (string id in gc.achievementsAllID.Where(i => i != "fin_all"))
		{
			PlayerPrefs.SetFloat(id, 100);
			gc.ReportAchievementProgress(id, 100);
		}
		gc.SyncAchievements();
		Assert.Equal(100, GC.Progress["fin_all"]);

		// Reset empties all progress; after it, the two UI calls are recorded in call order.
		gc.ResetAchievements();
		Assert.Empty(GC.Progress);
		gc.ShowAchievementUI();
		gc.ShowLeaderboardUI();
		Assert.Equal(new[] { "achievements", "leaderboard" }, GC.Screens);
	}

	[Fact]
	public void MenuConnectSyncsMilestonesAndTheScoreTotal()
	{
		// 36 stars; "60 ShibShibs" is flagged but not reached; the service holds "36 ShibShibs"; the
		// sync flags "12 ShibShibs", reached.
		for (int j = 1; j <= 12; j++) Store.Set("SCORE_1_" + j, 4);
		Store.Set("First ShibShib", 1);
		Store.Set("60 ShibShibs", 1);
		Store.Set("HIGH_SCORE_11_12", 1234);
		// The service already holds achievement 2; after the sync it holds 0, 1 and 2, with no
		// duplicate.
		Quaravel.Achievements.Add(2);
		buttonScript q = null;
		Host.Scene("MainMenu", () =>
		{
			Cam();
			Make("GameInstances", typeof(GameInstances));	// kept from the boot
			Scenes.Sprite<OTSprite>("fb3", -400, 0, 50, 50).visible = false;
			// Both panels are parked at y -800.
			Obj("QuaravelAchievements").transform.localPosition = Obj("QuaravelLeaderboards").transform.localPosition = new Vector3(0, -800, 0);
			q = Button<buttonScript>("quaravel", 300);
			q.isQuaravel = true;
			q.conncted = Connected;
			q.buttDown = Down(q);
		});
		Host.Load("MainMenu");
		// An offline connect tap opens the native network error dialog and does not connect.
		Online(false);
		Tap(q);
		Assert.Equal("ShowNetworkErrorMsg", Native.OpenDialog);

		Online(true);
		Tap(q);
		Assert.Same(Connected, q.GetComponent<OTSprite>().image);
		// After connecting, the fb3 sprite, hidden at setup, shows again.
		Assert.True(GameObject.Find("fb3").GetComponent<OTSprite>().visible);
		Host.Seconds(1);
		Assert.Equal(1, Store.GetInt("36 ShibShibs"));
		Assert.Equal(new[] { 0, 1, 2 }, Quaravel.Achievements);
		// The single board entry is 1234, the only best score saved.
		Assert.Equal(1234, Quaravel.Entries.Single().score);
	}

	[Fact]
	public void GameInstancesAwardsReachedMilestonesAndRetriesAFailedScoreEvery30s()
	{
		// 12 stars: a level finished without stars (1) and one with a star (2) count 1 each.
		Store.Set("SCORE_1_1", 1);
		Store.Set("SCORE_11_12", 4);
		for (int j = 1; j <= 8; j++) Store.Set("SCORE_2_" + j, 2);
		Store.Set("HIGH_SCORE_11_12", 1000);
		// A pending achievement error makes the start resend; the flag is cleared once the awards
		// go through.
		PlayerPrefs.SetInt("ErrorSubmittingAchievement", 1);
		Host.Scene("StartGame", () => Make("GameInstances", typeof(GameInstances)));
		Host.Load("StartGame");
		Host.Frame();
		Assert.Equal(new[] { 0, 1 }, Quaravel.Achievements);
		Assert.Equal(new[] { 0, 1 }, IOSNative.AwardedAchievements);
		Assert.Equal(1, Store.GetInt("12 ShibShibs"));
		Assert.Equal(0, PlayerPrefs.GetInt("ErrorSubmittingAchievement"));

		// A failed score submission is retried every 30 s until it goes through.
		PlayerPrefs.SetInt("ErrorSubmittingScore", 1);
		Online(false);
		// 31 s offline covers one retry tick, which fails and leaves the score unsent.
		Host.Seconds(31);
		Assert.Empty(Quaravel.Entries);
		Online(true);
		// Another 30 s reaches the next tick, now online.
		Host.Seconds(30);
		Assert.Equal(1000, Quaravel.Entries.Single().score);
		Assert.Equal(0, PlayerPrefs.GetInt("ErrorSubmittingScore"));
		// The retry sends only the score: the iOS list still holds the two awards from the start.
		Assert.Equal(2, IOSNative.AwardedAchievements.Count);
	}

	[Fact]
	public void ConnectingUnlocksLebanonForGoodAndBoughtPacksOpenTheirPages()
	{
		Store.Set("Bought_Countries_1", "Bought_Countries_1");
		Store.Set("Bought_Countries_2", 1);
		Store.Set("HIGH_SCORE_2_1", 50);
		countbut[] b = new countbut[4];
		Host.Scene("levelSelect", () =>
		{
			countrysel sel = Cam().AddComponent<countrysel>();
			sel.cs = new GameObject[4];
			sel.countriesCount = 3;
			for (int i = 0; i < 4; i++)
			{
				GameObject page = sel.cs[i] = Obj("page" + i);
				b[i] = Button<countbut>("button", i * 200);
				b[i].transform.parent = page.transform;
				b[i].buttDown = Down(b[i]);
				b[i].background = Scenes.Sprite<OTSprite>("balloon", 0, 300, 10, 10);
				b[i].background.transform.parent = page.transform;
				foreach (string n in new[] { "lock", "NumberOfShibShibs", "Connect" }) Obj(n, page.transform);
				b[i].purchaseID = i;
				// Only page 0 starts unlocked; any other page is unlocked by the scene from saved
				// purchases or by connecting.
				b[i].unlocked = i == 0;
			}
		});
		Func<int, string, bool> shown = (i, part) => b[i].transform.parent.FindChild(part).gameObject.activeSelf;
		Host.Load("levelSelect");
		Host.Frame();
		// After the load page 1 is unlocked with its lock hidden, page 2 stays locked with its
		// star count hidden, and page 3 stays locked.
		Assert.True(b[1].unlocked && !shown(1, "lock"));
		Assert.False(b[2].unlocked || shown(2, "NumberOfShibShibs") || b[3].unlocked);

		// Tapping page 3 connects, unlocks it and hides its Connect note; a second later the level
		// 2_1 best score of 50 is sent.
		Tap(b[3]);
		Assert.True(b[3].unlocked && !shown(3, "Connect"));
		Host.Seconds(1);
		Assert.Equal(50, Quaravel.Entries.Single().score);

		// With the connected flag cleared and the scene reloaded, page 3 stays unlocked, so the
		// unlock does not depend on the flag.
		PlayerPrefs.SetInt("ConnectedToQuaravel", 0);
		Host.Load("levelSelect");
		Host.Frame();
		Assert.True(b[3].unlocked);
	}
}

// The store, with the rate-us answers.
public class ServiceStoreTests : ServiceGame
{
	static IAB_Plugin iab;
	/// <summary>
	/// Registers BUYScreen with an IAB_Plugin that writes its status to a GUIText console, plus
	/// empty builders for the two level-select scenes the store can move to.
	/// </summary>
	static void StoreScenes()
	{
		Host.Scene("BUYScreen", () =>
		{
			iab = Make("IAB", typeof(GUIText)).AddComponent<IAB_Plugin>();
			iab.console = iab.GetComponent<GUIText>();
		});
		Host.Scene("levelSelectBUY", null);
		Host.Scene("levelSelect", null);
	}

	[Fact]
	public void BuyingAllCountriesTakesAPaidAnswer()
	{
		StoreScenes();
		Host.Load("BUYScreen");
		// Within five frames the plugin asks for allcountries, gets a canceled answer, and leaves
		// bought at 0 and the scene unchanged.
		Host.Frames(5);
		Assert.Equal(new[] { "allcountries" }, IAB.Purchases);
		Assert.Equal("RESULT_USER_CANCELED", iab.console.text);
		Assert.Equal(0, PlayerPrefs.GetInt("bought"));
		Assert.Equal("BUYScreen", Application.loadedLevelName);

		// Once the item is marked paid, a reload buys it, sets bought to 1 and moves to
		// levelSelectBUY.
		IAB.MarkPaid("allcountries");
		Host.Load("BUYScreen");
		Host.Frames(3);
		Assert.Equal(1, PlayerPrefs.GetInt("bought"));
		Assert.Equal("levelSelectBUY", Application.loadedLevelName);
	}

	[Fact]
	public void StoreButtonsGoBackAndRenewTheAgentAndRestoreIsGoneOnAndroid()
	{
		StoreScenes();
		buttonBackCountry1 back = null, buy = null;
		Host.Scene("NewStore", () =>
		{
			Cam();
			Make("blapla", typeof(MeshRenderer));
			back = Button<buttonBackCountry1>("back", -300);
			buy = Button<buttonBackCountry1>("buy", 0);
			// The chained assignment sets bRESTORE on a new restore button and bNOW on buy, both
			// to true.
			buy.bNOW = Button<buttonBackCountry1>("restore", 300).bRESTORE = true;
			back.buttDown = Down(back);
			buy.buttDown = Down(buy);
		});
		Host.Load("NewStore");
		Host.Frame();
		// After one frame the restore button no longer exists.
		Assert.Null(GameObject.Find("restore"));
		// Two taps on buy still leave exactly one agent clone and one listener clone; only object
		// names starting with S are compared.
		Tap(buy);
		Tap(buy);
		Assert.Equal(new[] { "SamsungIAPAgent(Clone)", "SamsungIAPListener(Clone)" },
			UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.name).Where(n => n[0] == 'S').OrderBy(n => n));
		Tap(back);
		// With bought at 0, back leads to levelSelect after 0.6 s.
		Host.Seconds(0.6f);
		Assert.Equal("levelSelect", Application.loadedLevelName);

		// With bought set, Escape leads to levelSelectBUY instead.
		PlayerPrefs.SetInt("bought", 1);
		Host.Load("NewStore");
		Host.Key(KeyCode.Escape);
		Host.Seconds(0.6f);
		Assert.Equal("levelSelectBUY", Application.loadedLevelName);
	}

	[Fact]
	public void RateUsAnswersStopThePromptOrOpenTheStore()
	{
		StoreScenes();
		Host.Scene("levelSelect2", () =>
		{
			Cam();
			Scenes.Sprite<OTSprite>("jordan_back", 0, 0, 1024, 768);
			Make("selector").AddComponent<levelsel>().levs = new Texture2D[11];
		});
		PlayerPrefs.SetInt("stage_sel", 2);
		PlayerPrefs.SetInt("ALLOWRATE", 1);
		// Reloads levelSelect2 while no native dialog is open, for at most 30 loads, then reports
		// whether the dialog opened is the rate prompt.
		Func<bool> prompted = () =>
		{
			for (int i = 0; i < 30 && Native.OpenDialog == null; i++) { Host.Load("levelSelect2"); Host.Frame(); }
			return Native.OpenDialog == "showRateUs";
		};
		Assert.True(prompted());
		Native.Answer("gotoNOT");
		// gotoNOT clears ALLOWRATE, and 30 more loads then open no rate prompt.
		Assert.Equal(0, PlayerPrefs.GetInt("ALLOWRATE"));
		Assert.False(prompted());

		PlayerPrefs.SetInt("ALLOWRATE", 1);
		Assert.True(prompted());
		// gotoBUY opens BUYScreen, which asks for the allcountries purchase within three frames.
		Native.Answer("gotoBUY");
		Assert.Equal("BUYScreen", Application.loadedLevelName);
		Host.Frames(3);
		Assert.Equal(new[] { "allcountries" }, IAB.Purchases);
	}
}
