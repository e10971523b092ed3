/*
 * Covers country selection, level selection and the loading chain that leads into a level.
 * Selection builds scenes lazily through host-registered builders and records the created pages,
 * buttons, level tiles and star counters in static fields for the assertions. The fixed textures
 * are compared by reference to find out which image a sprite received. Tap and Swipe work in the
 * 1024-wide layout units, so they scale with the screen size the host is given. Roll picks a
 * random seed so that random prompts come out in a chosen way.
 */
using System;
using com.quaravel.shibshibwar;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using Xunit;

// Country selection, level selection and the loading chain into a level.
public abstract class Selection : Game
{
	/// <summary>
	/// Overwritten each time a scene builds, so they describe the last scene loaded.
	/// </summary>
	protected static countrysel sel;
	protected static countbut[] buts;
	protected static chooselev[] levs;
	protected static nzh[] starsOf;
	/// <summary>
	/// Created once and compared with Assert.Same, so only their identity matters.
	/// </summary>
	protected static readonly Texture2D unlockBG = new Texture2D(), LL = new Texture2D();
	protected static readonly Texture2D[] starTex = { new Texture2D(), new Texture2D(), new Texture2D(), new Texture2D() };
	protected static readonly Texture2D[] backs = new Texture2D[11];

	static T Child<T>(Transform parent, string name, float x, float size) where T : OTSprite
	{
		T s = Scenes.Sprite<T>(name, x, 0, size, size);
		s.transform.parent = parent;
		return s;
	}
	/// <summary>
	/// The camera is tagged MainCamera, so Camera.main finds it, and any extra components are added
	/// to it.
	/// </summary>
	static void Cam(params Type[] more)
	{
		GameObject cam = new GameObject("Main Camera", typeof(Camera), typeof(AudioSource));
		cam.tag = "MainCamera";
		foreach (Type t in more) cam.AddComponent(t);
		new GameObject("blapla", typeof(MeshRenderer));
	}

	/// <summary>The country pages (0 free, 1-2 packs, 3 Lebanon, 4 Yemen), the dot and the back button.</summary>
	protected static void CountryScenes()
	{
		Action build = () =>
		{
			Cam(typeof(countrysel));
			sel = Camera.main.GetComponent<countrysel>();
			new GameObject("bigdot");
			sel.cs = new GameObject[11];
			buts = new countbut[11];
			for (int i = 0; i < 11; i++)
			{
				GameObject page = sel.cs[i] = new GameObject("page" + i);
				page.tag = "count";
				// Page i is built 1024 units to the right per index, and the selector later slides
				// the current page to x 0.
				page.transform.position = new Vector3(i * 1024, 0, 0);
				countbut b = buts[i] = Child<OTSprite>(page.transform, "button", i * 1024, 300).gameObject.AddComponent<countbut>();
				b.background = Child<OTSprite>(page.transform, "balloon", i * 1024, 1024);
				foreach (string n in new[] { "lock", "NumberOfShibShibs", "Connect", "YemenConnect" }) new GameObject(n).transform.parent = page.transform;
				b.buttDown = Child<OTSprite>(b.transform, "down", i * 1024, 300);
				// Pages 0 to 4 use their own purchase id and all later pages use 1. Only page 0
				// starts unlocked; the scene unlocks the others from stored purchases or scores.
				b.purchaseID = i <= 4 ? i : 1;
				b.unlocked = i == 0;
				b.unlockBG = unlockBG;
			}
			OTSprite back = Scenes.Sprite<OTSprite>("back", -450, 330, 80, 80);
			back.gameObject.AddComponent<AudioSource>();
			back.gameObject.AddComponent<buttonBackCountry>().buttDown = Child<OTSprite>(back.transform, "down", -450, 80);
		};
		Host.Scene("levelSelect", build);
		Host.Scene("levelSelectBUY", build);
		Make("GameInstances", typeof(GameInstances));
		Host.Frame();
	}

	/// <summary>The level buttons 1-4 of levelSelect2 (levelsel) and levelSelect2BUY (levelsel2),
	/// each with its number and its stars.</summary>
	protected static void LevelScene()
	{
		// New background textures on every call, so backs[i] refers to the current set.
		for (int i = 0; i < 11; i++) backs[i] = new Texture2D();
		Host.Scene("levelSelect2", () => Levels(false));
		Host.Scene("levelSelect2BUY", () => Levels(true));
	}
	static void Levels(bool buy)
	{
		Cam();
		Scenes.Sprite<OTSprite>("jordan_back", 0, 0, 1024, 768);
		if (buy) Make("selector").AddComponent<levelsel2>().levs = backs;
		else Make("selector").AddComponent<levelsel>().levs = backs;
		// Arrays of five with index 0 left empty, so levs[L] and starsOf[L] line up with level
		// numbers 1 to 4.
		levs = new chooselev[5];
		starsOf = new nzh[5];
		for (int L = 1; L <= 4; L++)
		{
			// The tiles sit at x = L × 150 − 400: -250, -100, 50 and 200 for levels 1 to 4.
			float x = L * 150 - 400;
			chooselev c = levs[L] = Scenes.Sprite<OTSprite>("lev" + L, x, 0, 100, 100).gameObject.AddComponent<chooselev>();
			c.L = L;
			Child<OTSprite>(c.transform, "num", x, 50);
			nzh z = starsOf[L] = Child<OTSprite>(c.transform, "stars", x, 50).gameObject.AddComponent<nzh>();
			z.num = L; z.s0 = starTex[0]; z.s1 = starTex[1]; z.s2 = starTex[2]; z.s3 = starTex[3]; z.LL = LL;
			c.buttDown = Child<OTSprite>(c.transform, "down", x, 100);
		}
	}

	/// <summary>emptyScene and the loading screens, and the level whose pause menu shows its label.</summary>
	protected static void LoadingScenes()
	{
		// emptyScene followed by two loading screens, each with a backdrop, a progress bar and the
		// loader. NELevel_3_2 puts a level label under a "Pause Back" object.
		Host.Scene("emptyScene", () => Make("empty", typeof(emps)));
		foreach (string n in new[] { "emptySceneLoading2", "emptySceneLoading3" })
			Host.Scene(n, () =>
			{
				Scenes.Sprite<OTSprite>("back", 0, 0, 1024, 768);
				Scenes.Sprite<OTSprite>("bar2", 0, -300, 1024, 40);
				Make("loading", typeof(empsL));
			});
		Host.Scene("NELevel_3_2", () =>
		{
			GameObject pause = new GameObject("Pause Back");
			Scenes.Sprite<OTTextSprite>("label", 0, 0, 40, 20).gameObject.AddComponent<levelindsc>().transform.parent = pause.transform;
		});
	}

	/// <summary>The pointer's screen point over a world point.</summary>
	protected static void Tap(float x, float y) { Vector3 s = OT.WorldToScreen(new Vector2(x, y)); Host.Tap(s.x, s.y); }
	/// <summary>A drag from the screen centre by dx units of the 1024-wide layout, then the slide's second.</summary>
	protected static void Swipe(float dx)
	{
		// dx is scaled by the screen width over 1024. On a 2048-wide screen a 100-unit swipe is a
		// 200-pixel drag. The 1.1 s afterwards lets the page slide finish.
		float x = Screen.width / 2f, y = Screen.height / 2f;
		Host.Press(x, y); Host.Drag(x + dx * Screen.width / 1024f, y); Host.Release(); Host.Seconds(1.1f);
	}
	/// <summary>Picks a seed whose next roll is below (or not below) p.</summary>
	protected static void Roll(float p, bool below)
	{
		// Tries seeds from 0 upward until the first value is below p exactly when below is true.
		// The seed is then set again, so the scene's next roll reproduces that value.
		for (int s = 0; ; s++) { UnityEngine.Random.seed = s; if (UnityEngine.Random.value < p == below) { UnityEngine.Random.seed = s; return; } }
	}
}

public class SelectionCountryTests : Selection
{
	[Fact]
	public void ASwipeTurnsThePageAndATapOpensIt()
	{
		CountryScenes();
		Store.Set("Bought_Countries_1", "Bought_Countries_1");
		Host.Load("levelSelect");
		Host.Frame();
		// A 200-unit drag to the left turns to page 1, and bigdot moves 50 units per page. Tapping
		// the centre opens the bought page and stores stage_sel 1.
		Swipe(-200);
		Assert.Equal(1, sel.curpage);
		Assert.Equal(0, sel.cs[1].transform.position.x, 1);
		Assert.Equal(50, GameObject.Find("bigdot").transform.position.x);
		Tap(0, 0);
		Assert.Equal(1, PlayerPrefs.GetInt("stage_sel"));
		Host.Seconds(0.6f);
		Assert.Equal("levelSelect2", Application.loadedLevelName);
	}

	[Fact]
	public void StartsOnTheStoredPageWhereALockedPageOpensTheStore()
	{
		// On a 2048x1536 screen the swipe and tap limits stay in layout units.
		Host.ScreenWidth = 2048; Host.ScreenHeight = 1536;
		CountryScenes();
		// Starting on stored page 2 puts bigdot at 100. A 100-unit swipe right goes back to page 1
		// and is no tap; a 50-unit drag right turns no page. A 40-unit drag left counts as a tap
		// on the locked page 1, so it opens NewStore and records where it came from.
		PlayerPrefs.SetInt("stage_sel", 2);
		Host.Load("levelSelect");
		Host.Seconds(1.1f);
		Assert.Equal(2, sel.curpage);
		Assert.Equal(0, sel.cs[2].transform.position.x, 1);
		Assert.Equal(100, GameObject.Find("bigdot").transform.position.x);
		// A 100-unit swipe turns the page and is no tap; a 50-unit drag right neither.
		Swipe(100);
		Swipe(50);
		Assert.Equal(1, sel.curpage);
		Assert.Equal(50, GameObject.Find("bigdot").transform.position.x);
		Assert.Equal("levelSelect", Application.loadedLevelName);
		Swipe(-40);
		Assert.Equal("NewStore", Application.loadedLevelName);
		Assert.Equal("levelSelect", GameInstances.instance.comingFrom);
	}

	[Fact]
	public void TheEndPagesSnapBack()
	{
		CountryScenes();
		Host.Load("levelSelect");
		Host.Frame();
		// Swiping past page 0 or past page 10 snaps back to the same page. Page 10 puts bigdot at
		// 500.
		Swipe(200);
		Assert.Equal(0, sel.curpage);
		Assert.Equal(0, sel.cs[0].transform.position.x, 1);
		PlayerPrefs.SetInt("stage_sel", 10);
		Host.Load("levelSelect");
		Host.Seconds(1.1f);
		Swipe(-200);
		Assert.Equal(10, sel.curpage);
		Assert.Equal(0, sel.cs[10].transform.position.x, 1);
		Assert.Equal(500, GameObject.Find("bigdot").transform.position.x);
	}

	[Fact]
	public void YemenOpensOnlyWhenCountries1To10AreAllPlayed()
	{
		CountryScenes();
		// Every score in countries 1 to 10 is set to 1 except SCORE_5_12. Yemen, page 4, stays
		// locked and a tap on it loads nothing. Once SCORE_5_12 is set, page 4 unlocks, hides its
		// lock and connect objects, shows its count and takes unlockBG.
		for (int i = 1; i <= 10; i++) for (int j = 1; j <= 12; j++) if (i != 5 || j != 12) Store.Set("SCORE_" + i + "_" + j, 1);
		PlayerPrefs.SetInt("stage_sel", 4);
		Host.Load("levelSelect");
		Host.Seconds(1.1f);
		Assert.False(buts[4].unlocked);
		Assert.False(buts[1].unlocked);
		Assert.False(sel.cs[4].transform.FindChild("NumberOfShibShibs").gameObject.activeSelf);
		Tap(0, 0);
		Host.Seconds(0.6f);
		Assert.Equal("levelSelect", Application.loadedLevelName);

		Store.Set("SCORE_5_12", 2);
		Host.Load("levelSelect");
		Host.Frame();
		Assert.True(buts[4].unlocked);
		Assert.False(sel.cs[4].transform.FindChild("lock").gameObject.activeSelf);
		Assert.False(sel.cs[4].transform.FindChild("YemenConnect").gameObject.activeSelf);
		Assert.True(sel.cs[4].transform.FindChild("NumberOfShibShibs").gameObject.activeSelf);
		Assert.Same(unlockBG, buts[4].background.image);
	}

	[Fact]
	public void TheBuySelectionReportsThePurchaseAndOpensTheBuyLevels()
	{
		CountryScenes();
		PlayerPrefs.SetInt("bought", 1);
		GameCenterPlatform.Authenticated = true;
		Host.Load("levelSelectBUY");
		Host.Frame();
		// With "bought" set and the player authenticated, the buy achievement is reported as 100
		// and also stored as 100, and page 0 opens the BUY levels.
		Assert.Equal(100, GameCenterPlatform.Progress["buy"]);
		Assert.Equal(100, PlayerPrefs.GetFloat("buy"));
		Tap(0, 0);
		Host.Seconds(0.6f);
		Assert.Equal("levelSelect2BUY", Application.loadedLevelName);
	}

	[Fact]
	public void StarLabelsCountStarsAboveTheFinishMark()
	{
		// Each score adds score minus one stars: 3+1+0+2+3 = 9 out of 11 countries × 12 levels × 3
		// stars = 396. Country 2 has 2 of 36. The selected country, page 0 by default, has 3+1+0 =
		// 4.
		foreach (var kv in new[] { ("SCORE_1_1", 4), ("SCORE_1_2", 2), ("SCORE_1_3", 1), ("SCORE_2_5", 3), ("SCORE_11_12", 4) }) Store.Set(kv.Item1, kv.Item2);
		Host.Scene("stars", () =>
		{
			Make("all", typeof(OTTextSprite)).AddComponent<countshall>().all = true;
			Make("country2", typeof(OTTextSprite)).AddComponent<countshall>().id = 1;
			Make("selected", typeof(OTTextSprite), typeof(countshibs));
		});
		Host.Load("stars");
		Host.Frame();
		Assert.Equal("9/396", GameObject.Find("all").GetComponent<OTTextSprite>().text);
		Assert.Equal("2/36", GameObject.Find("country2").GetComponent<OTTextSprite>().text);
		Assert.Equal("4/36", GameObject.Find("selected").GetComponent<OTTextSprite>().text);
	}

	[Fact]
	public void BackButtonAndBackKeyReturnToTheMenu()
	{
		CountryScenes();
		LoadingScenes();
		Host.Load("levelSelect");
		Host.Frame();
		// The back button goes through emptyScene and the third loading screen to MainMenu. In the
		// BUY variant Escape goes to MainMenuBUY and resets stage_sel to 0.
		Tap(-450, 330);
		Host.Seconds(0.6f);
		Assert.Equal(new[] { "levelSelect", "emptyScene", "emptySceneLoading3", "MainMenu" }, Host.LoadedScenes);

		PlayerPrefs.SetInt("bought", 1);
		PlayerPrefs.SetInt("stage_sel", 3);
		Host.Load("levelSelectBUY");
		Host.Frame();
		Host.Key(KeyCode.Escape);
		Host.Seconds(0.6f);
		Assert.Equal("MainMenuBUY", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("stage_sel"));
	}
}

public class SelectionLevelTests : Selection
{
	[Fact]
	public void LevelsShowTheirStarsAndATapStoresTheLevel()
	{
		LevelScene();
		// stage_sel 2 is country 3 and uses backs[2]. SCORE_3_1 4 selects starTex[3] and SCORE_3_2
		// 2 selects starTex[1]. Level 3 opens because level 2 has a score. Level 4 stays locked
		// with LL and its star counter destroyed.
		PlayerPrefs.SetInt("stage_sel", 2);
		Store.Set("SCORE_3_1", 4);
		Store.Set("SCORE_3_2", 2);
		Host.Load("levelSelect2");
		Host.Frame();
		Assert.Same(backs[2], GameObject.Find("jordan_back").GetComponent<OTSprite>().texture);
		Assert.Same(starTex[3], starsOf[1].GetComponent<OTSprite>().image);
		Assert.Same(starTex[1], starsOf[2].GetComponent<OTSprite>().image);
		Assert.True(levs[3].enabledS);
		Assert.False(levs[4].enabledS);
		Assert.Same(LL, levs[4].GetComponent<OTSprite>().image);
		Assert.False(starsOf[4]);
		// x 200 is the locked level 4, so nothing loads. x -100 is level 2, which stores curlev,
		// the target level and the second loading screen before emptyScene loads.
		Tap(200, 0);
		Host.Seconds(0.6f);
		Assert.Equal("levelSelect2", Application.loadedLevelName);
		Tap(-100, 0);
		Assert.Equal(2, PlayerPrefs.GetInt("curlev"));
		Assert.Equal("NELevel_3_2", PlayerPrefs.GetString("tolev"));
		Assert.Equal("emptySceneLoading2", PlayerPrefs.GetString("emp"));
		Host.Seconds(0.6f);
		Assert.Equal("emptyScene", Application.loadedLevelName);
	}

	[Fact]
	public void OnlyTheFirstLevelOfANewStageIsOpen()
	{
		LevelScene();
		PlayerPrefs.SetInt("stage_sel", 5);
		// On a stage whose level 1 has a score, level 2 is still locked and its first child shows
		// LL.
		Store.Set("SCORE_5_1", 2);
		Host.Load("levelSelect2BUY");
		Host.Frame();
		Assert.Same(backs[5], GameObject.Find("jordan_back").GetComponent<OTSprite>().texture);
		Assert.True(levs[1].enabledS);
		Assert.True(starsOf[1]);
		Assert.False(levs[2].enabledS);
		Assert.Same(LL, levs[2].transform.GetChild(0).GetComponent<OTSprite>().image);
	}

	static void Visit(bool lowRoll, int bought)
	{
		PlayerPrefs.SetInt("bought", bought);
		// 0.75 is the threshold for the first stage. lowRoll true means the roll falls below it.
		Roll(0.75f, lowRoll);
		Host.Load("levelSelect2");
		Host.Frame();
	}

	[Fact]
	public void TheRatePromptAsksUnboughtPlayersWhoAllowIt()
	{
		LevelScene();
		PlayerPrefs.SetInt("ALLOWRATE", 1);
		PlayerPrefs.SetInt("stage_sel", 4);
		// On stage 4 a roll below 0.35 writes RATEME 5 and shows the rate dialog.
		Roll(0.35f, true);
		Host.Load("levelSelect2");
		Host.Frame();
		Assert.Equal(5, PlayerPrefs.GetInt("RATEME"));
		Assert.Equal(new[] { "showRateUs" }, UnityPlayerNativeActivity.Dialogs);

		// On the first stage: only past 5 stars, on a roll of 0.75 or more, and not when bought.
		PlayerPrefs.SetInt("stage_sel", 0);
		Store.Set("SCORE_1_1", 4);
		Store.Set("SCORE_1_2", 3);
		// Stage 0 with 3+2 = 5 stars asks nothing on a high roll. Adding SCORE_1_3 makes 6 stars.
		// A low roll and a bought game still ask nothing; a high roll while unbought asks, so the
		// dialog count is 2.
		Visit(false, 0);
		Store.Set("SCORE_1_3", 2);
		Visit(true, 0);
		Visit(false, 1);
		Visit(false, 0);
		Assert.Equal(2, UnityPlayerNativeActivity.Dialogs.Count);
	}
}

public class SelectionLoadingTests : Selection
{
	[Fact]
	public void ALevelTapLoadsThroughTheLoadingScreenIntoTheLevel()
	{
		LevelScene();
		LoadingScenes();
		PlayerPrefs.SetInt("stage_sel", 2);
		Store.Set("SCORE_3_1", 2);
		Host.Load("levelSelect2");
		Host.Frame();
		// Level 2 of stage 2 loads through emptyScene and emptySceneLoading2 into NELevel_3_2,
		// whose label reads "3-2".
		Tap(-100, 0);
		Host.Seconds(0.8f);
		Assert.Equal(new[] { "levelSelect2", "emptyScene", "emptySceneLoading2", "NELevel_3_2" }, Host.LoadedScenes);
		Assert.Equal("3-2", GameObject.Find("label").GetComponent<OTTextSprite>().text);
	}
}
