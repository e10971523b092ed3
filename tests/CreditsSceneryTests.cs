using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using Xunit;

// End screen, credits, back button.
public class CreditsTests : Game
{
	static OTSprite Slide(string name)
	{
		OTSprite s = Scenes.Sprite<OTSprite>(name, 0, 0, 1024, 768);
		s.alpha = 0;
		return s;
	}

	[Fact]
	public void EndScreenTapRunsTheCreditsAndGoesBackToTheMenu()
	{
		GameCenterSingleton.Instance.Initialize();
		Host.Scene("endScreen", () =>
		{
			new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
			Scenes.Sprite<OTSprite>("background", 0, 0, 1024, 768);
			Slide("news1"); Slide("new2");
			Slide("end").gameObject.AddComponent<endScreensc>();
		});
		Host.Scene("emptyScene", () => new GameObject("loader", typeof(emps)));
		Host.Scene("emptySceneLoading3", () =>
		{
			Scenes.Sprite<OTSprite>("back", 0, 0, 1024, 768);
			Scenes.Sprite<OTSprite>("bar2", 0, -300, 600, 20);
			new GameObject("loader", typeof(empsL));
		});
		Host.Scene("credits", () => { for (int i = 1; i <= 5; i++) Slide("sc" + i).gameObject.AddComponent<creditsc>(); });
		Host.Scene("MainMenu", null);

		Host.Load("endScreen");
		Host.Frames(2);
		Assert.Equal(100, GameCenterPlatform.Progress["finish"]);
		Host.Tap(512, 384);
		Host.Seconds(1.2f);
		Assert.Equal("credits", Application.loadedLevelName);

		// A tap while the first slide is still fading in does nothing; once it is shown, a tap skips it.
		Host.Tap(512, 384);
		Host.Seconds(0.6f);
		Assert.True(GameObject.Find("sc1").GetComponent<OTSprite>().alpha > 0.95f);
		Host.Tap(512, 384);
		Host.Seconds(1.1f);
		Assert.Null(GameObject.Find("sc1"));
		Assert.True(GameObject.Find("sc2").GetComponent<OTSprite>().alpha > 0.5f);

		Host.Seconds(4 * 3.5f + 0.5f);
		Assert.Equal(new[] { "endScreen", "emptyScene", "credits", "emptyScene", "emptySceneLoading3", "MainMenu" }, Host.LoadedScenes);
		Assert.Equal(100, GameCenterPlatform.Progress["credits"]);
		Assert.Equal(100f, PlayerPrefs.GetFloat("credits"));
	}

	[Fact]
	public void BackButtonReturnsToThePreviousSceneAndLeavesTheOverviewAlone()
	{
		PlayerPrefs.SetString("PrevLev", "levelSelect");
		Host.Scene("achievements", () => new GameObject("back", typeof(backbutt)));
		Host.Load("achievements");
		Host.Frame();
		Host.ClickGUI("Back");
		Assert.Equal("levelSelect", Application.loadedLevelName);

		// It is kept across loads: the Back key works in the next scene too.
		PlayerPrefs.SetString("PrevLev", "MainMenu");
		Host.Key(KeyCode.Escape);
		Assert.Equal("MainMenu", Application.loadedLevelName);

		// The intro goes straight on to the Overview, where the button does nothing.
		Host.Load("intro");
		Host.Frames(2);
		Assert.Equal("Overview", Application.loadedLevelName);
		Host.ClickGUI("Back");
		Host.Key(KeyCode.Escape);
		Assert.Equal("Overview", Application.loadedLevelName);
	}
}

// The layout scripts follow OT.view's zoom and the camera.
public class SceneryTests : Game
{
	static T Add<T>(string name, float x, float y, float w, float h, Transform parent = null) where T : MonoBehaviour
	{
		OTSprite s = name == "txt" ? Scenes.Sprite<OTTextSprite>(name, x, y, w, h) : Scenes.Sprite<OTSprite>(name, x, y, w, h);
		if (parent) s.transform.parent = parent;
		return s.gameObject.AddComponent<T>();
	}

	[Fact]
	public void LayoutFollowsTheZoomAndTheCamera()
	{
		Host.Scene("NELevel_1_3", () =>
		{
			new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
			Transform stage = new GameObject("Stage_Jordan").transform;
			Scenes.Sprite<OTSprite>("Front", 0, 0, 2048, 1000).transform.parent = stage;
			Add<Back_Scale>("back", 0, -100, 1000, 600, stage);
			Add<Back_ScaleNear>("near", 0, -200, 800, 400, stage).origin = 100;
			Add<Sky_Scale>("sky", 0, 0, 1024, 768, stage);
			Add<hude_manager>("hud", 0, 0, 1, 1);
			Add<fteat>("feat", 0, 0, 1, 1);
			Add<newscoresc>("news", 0, 0, 1, 1);
			Add<followcam>("txt", 100, 100, 10, 10);
			OTAnimatingSprite walker = Scenes.Sprite<OTAnimatingSprite>("walker", 0, -300, 40, 40);
			walker.animation = Scenes.Animation("walk", 5);
			walker.looping = false;
			moveA2B m = walker.gameObject.AddComponent<moveA2B>();
			m.A = -400; m.B = 200; m.S = 1;
			new GameObject("blink", typeof(GUIText), typeof(blinking));
		});
		Host.Load("NELevel_1_3");
		Host.Frame();
		OT.view.zoom = -0.5f;
		OT.view.position = new Vector2(400, 60);
		Host.Frame();

		// Backgrounds grow by 1 - zoom/2 and scroll at half the camera's speed, shifted by the zoom.
		Transform back = GameObject.Find("back").transform, near = GameObject.Find("near").transform;
		Assert.Equal(new Vector3(1250, 750, 1), back.localScale);
		Assert.Equal(new Vector3(987.5f, -150, 0), back.position);
		Assert.Equal(new Vector3(1000, 500, 1), near.localScale);
		Assert.Equal(new Vector3(675, -250, 0), near.position);
		Assert.Equal(1556.48f, GameObject.Find("sky").transform.localScale.x, 2);
		Assert.Equal(1167.36f, GameObject.Find("sky").transform.localScale.y, 2);

		// The HUD stays at the screen's centre with its size on screen kept (scale 1 - zoom).
		Transform hud = GameObject.Find("hud").transform;
		Assert.Equal(new Vector3(512, 384, 0), OT.WorldToScreen(hud.position));
		Assert.Equal(new Vector3(1.5f, 1.5f, 1), hud.localScale);
		Assert.Equal(new Vector3(1.5f, 1.5f, 1), GameObject.Find("feat").transform.localScale);
		Assert.Equal(new Vector3(400, 0, 0), GameObject.Find("news").transform.position);
		Assert.Equal(new Vector2(500, 160), GameObject.Find("txt").GetComponent<OTTextSprite>().position);

		// The walker heads from A to B and turns back each time its animation finishes.
		OTAnimatingSprite w = GameObject.Find("walker").GetComponent<OTAnimatingSprite>();
		Host.Seconds(1.6f);
		Assert.Equal(-400, w.position.x, 3);
		Assert.True(w._flipHorizontal);
		w.Play();
		Host.Seconds(1.6f);
		Assert.Equal(200, w.position.x, 3);

		// The label stays hidden while time runs and blinks while the game is paused.
		GUIText label = GameObject.Find("blink").guiText;
		Assert.False(label.enabled);
		Time.timeScale = 0;
		Host.Frame();
		Assert.True(label.enabled);
	}
}
