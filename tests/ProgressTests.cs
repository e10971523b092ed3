using UnityEngine;
using Xunit;
using W = levelInfo.wepTypes;

// Level end, stars and saved progress.
public class ProgressTests : Game
{
	static alienSc alien;
	static medal medal;
	static newspape paper;

	/// <summary>Level 1-n with one alien (500 points), the given star thresholds, and a medal and a
	/// newspaper on the win screen.</summary>
	static LevelScene Load(int level, int l1, int l2, int l3, params W[] weapons)
	{
		return Level.Load(1, level, weapons, () =>
		{
			alien = Level.Alien(-300, -200);
			levelInfo i = Level.Current.Info;
			i.scoreLev1 = l1; i.scoreLev2 = l2; i.scoreLev3 = l3;
			medal = Scenes.Sprite<OTSprite>("medal", 0, 0, 10, 20).gameObject.AddComponent<medal>();
			medal.gameObject.AddComponent<AudioSource>();
			medal.aa = new GameObject("shine");
			medal.aa.transform.parent = medal.transform;
			medal.aa.SetActive(false);
			paper = Scenes.Sprite<OTSprite>("paper", 0, 0, 200, 100).gameObject.AddComponent<newspape>();
			foreach (Component c in new Component[] { medal, paper }) c.transform.parent = Level.Current.WinScreen.transform;
		});
	}

	/// <summary>Throws, and the weapon breaks the alien once the level's first 3 s are over.</summary>
	static void Win(LevelScene s)
	{
		Host.Seconds(1.6f);
		s.Throw(45, -60);
		Host.Seconds(1.5f);
		Host.Contact(alien.collider, GameObject.Find("weapNormal(Clone)").collider, 2000);
		Host.Frames(3);
	}

	[Fact]
	public void BreakingTheLastAlienWinsSavesTheStarsAndOpensTheNextLevel()
	{
		LevelScene s = Load(1, 200, 500, 2000, W.Normal, W.Normal);
		Win(s);
		Assert.True(s.Manager.isEnd);
		Assert.Equal(500, s.Manager.getPoints());
		Assert.True(s.WinScreen.activeSelf);
		Assert.False(s.LoseScreen.activeSelf);
		Assert.Equal(3, Store.GetInt("SCORE_1_1"));        // 2 stars
		Assert.Equal(500, Store.GetInt("HIGH_SCORE_1_1"));
		// The medal grows and shows its shine; the newspaper spins in from 5x its size.
		Host.Seconds(0.2f);
		Assert.Equal(new Vector2(61, 111), medal.GetComponent<OTSprite>().size);
		Assert.True(medal.aa.activeSelf);
		Assert.False(paper.renderer.enabled);
		Assert.Equal(1000, paper.GetComponent<OTSprite>().size.x);
		Host.Seconds(1.4f);
		Assert.True(paper.renderer.enabled);
		Assert.Equal(new Vector2(200, 100), paper.GetComponent<OTSprite>().size);

		// After a restart the level selection opens level 2 and counts the stars, and the level
		// shows its best.
		Restart();
		nzh[] stars = new nzh[3];
		Host.Scene("levels", () =>
		{
			for (int L = 1; L <= 2; L++)
			{
				OTSprite b = Scenes.Sprite<OTSprite>("lev" + L, L * 150, 0, 100, 100);
				stars[L] = Scenes.Sprite<OTSprite>("stars", L * 150, 0, 50, 50).gameObject.AddComponent<nzh>();
				stars[L].transform.parent = b.transform;
				stars[L].num = L; stars[L].s2 = new Texture2D(); stars[L].LL = new Texture2D();
				chooselev c = b.gameObject.AddComponent<chooselev>();
				c.buttDown = Scenes.Sprite<OTSprite>("down", L * 150, 0, 100, 100);
				c.buttDown.transform.parent = b.transform;
			}
			new GameObject("total", typeof(OTTextSprite), typeof(countshall));
		});
		PlayerPrefs.SetInt("stage_sel", 0);
		Host.Load("levels");
		Host.Frame();
		Assert.Same(stars[1].s2, stars[1].GetComponent<OTSprite>().image);
		Assert.True(stars[2]);
		Assert.True(stars[2].transform.parent.GetComponent<chooselev>().enabledS);
		Assert.Equal("2/36", GameObject.Find("total").GetComponent<OTTextSprite>().text);
		s = Load(1, 200, 500, 2000, W.Normal);
		Host.Frame();
		Assert.Equal("Best: 500", s.Score.transform.parent.GetChild(2).guiText.text);
	}

	[Fact]
	public void StarsFollowTheThresholdsAndSavedProgressIsNeverLowered()
	{
		// No star (500 below 501): stored as 1 at least, but a saved 2 stars stay; the best rises.
		Store.Set("SCORE_1_2", 3);
		Store.Set("HIGH_SCORE_1_2", 100);
		Win(Load(2, 501, 600, 700, W.Normal));
		Assert.Equal(3, Store.GetInt("SCORE_1_2"));
		Assert.Equal(500, Store.GetInt("HIGH_SCORE_1_2"));
		Win(Load(4, 501, 600, 700, W.Normal));
		Assert.Equal(1, Store.GetInt("SCORE_1_4"));
		// Exactly the third threshold gives 3 stars; a higher saved best stays.
		Store.Set("SCORE_1_3", 2);
		Store.Set("HIGH_SCORE_1_3", 900);
		Win(Load(3, 100, 300, 500, W.Normal));
		Assert.Equal(4, Store.GetInt("SCORE_1_3"));
		Assert.Equal(900, Store.GetInt("HIGH_SCORE_1_3"));
		Restart();
		Assert.Equal(4, Store.GetInt("SCORE_1_3"));
	}

	[Fact]
	public void SpentWeaponsLoseOnlyOnceTheLastThrownOneIsGone()
	{
		LevelScene s = Load(1, 200, 500, 2000, W.Normal, W.Normal);
		Host.Seconds(1.6f);
		s.Throw(45, -60);
		GameObject first = GameObject.Find("weapNormal(Clone)");
		first.transform.position = Vector3.zero;
		Host.Seconds(0.5f);
		Host.Contact(first.collider, Make("rock", typeof(BoxCollider)).collider, 40);
		Host.Seconds(0.6f);
		s.Throw(45, -60);
		Host.Seconds(1.5f);
		// The first is gone and the last is spent but still flying: the level goes on.
		Assert.False(first);
		Assert.False(s.Manager.isEnd);
		Rigidbody w = GameObject.Find("weapNormal(Clone)").rigidbody;
		Host.Contact(w.collider, alien.collider, 40);
		Host.Seconds(1.9f);
		Assert.False(s.Manager.isEnd);
		Host.Seconds(0.2f);
		Assert.False(w);
		Assert.True(s.Manager.isEnd);
		Assert.True(s.LoseScreen.activeSelf);
		Assert.False(s.WinScreen.activeSelf);
		Assert.Equal(0, Store.GetInt("SCORE_1_1"));
		Assert.Equal(0, Store.GetInt("HIGH_SCORE_1_1"));
	}
}
