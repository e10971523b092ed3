/*
 * Builds small levels with Level.Load, reports contacts through Host and checks what each hit does
 * to a piece or an alien. The checks cover health, sprite frame, child effects, score and Game
 * Center progress. Damage is the contact force divided by a factor for its source: 4 for the
 * thrown weapon, 7 for the ground and 10 for anything else, as the worked hits below trace.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using Xunit;
using W = levelInfo.wepTypes;

// Damage, destruction and score.
public class DamageTests : Game
{
	static double P(string id) { return GameCenterPlatform.Progress[id]; }
	static Collider Solid(string name) { return Make(name, typeof(BoxCollider)).collider; }
	static int Points(LevelScene s) { return s.Manager.getPoints(); }
	/// <summary>Reports a contact and runs the physics steps that follow.</summary>
	static void Hit(Collider by, Component what, float force) { Host.Contact(by, what.collider, force); Host.Frames(3); }

	[Fact]
	public void HitsDamageByKindStepTheFramesAndABreakScores()
	{
		Store.Set("HIGH_SCORE_1_1", 1200);
		Store.Save();
		assetScript crate = null;
		LevelScene s = Level.Load(1, 1, new[] { W.Normal }, () =>
		{
			Level.Alien(-300, -200);
			crate = Level.Piece("crate", 0, -200, states: 4);
		});
		Host.Seconds(3.1f);
		// After 3.1 s the best-score label shows the HIGH_SCORE_1_1 value that was saved before
		// the level loaded.
		Assert.Equal("Best: 1200", s.Score.transform.parent.GetChild(1).guiText.text);

		s.Throw(45, -60);
		Collider slipper = GameObject.Find("weapNormal(Clone)").collider, ground = Solid("Ground"), rock = Solid("rock");
		Hit(slipper, crate, 240);       // weapon: 240 / 4
		// The crate started at 200 health: 240 / 4 = 60 leaves 140, and the sprite shows frame 1.
		Assert.Equal(140, crate.curHealth, 3);
		Assert.Equal(1, crate.GetComponent<OTSprite>().frameIndex);
		Hit(ground, crate, 700);        // ground: 700 / 7, two stages at once
		// 700 / 7 = 100 more leaves 40; with 160 lost in all, the sprite lands on frame 3.
		Assert.Equal(40, crate.curHealth, 3);
		Assert.Equal(3, crate.GetComponent<OTSprite>().frameIndex);
		Host.Contact(rock, crate.collider, 500);   // anything else: 500 / 10
		Host.Frame(0.05f);              // two physics steps in one frame break it once
		// 500 / 10 = 50 takes 40 below zero. The single 500 in Points below shows the break was
		// scored once.
		Assert.False(crate);
		GameObject popup = GameObject.Find("poi500(Clone)");
		// The point popup and the explosion both appear where the crate stood, the explosion at z
		// -500.
		Assert.Equal(new Vector2(0, -200), popup.GetComponent<OTSprite>().position);
		Assert.Equal(new Vector3(0, -200, -500), GameObject.Find("explosion(Clone)").transform.position);
		Assert.Equal(500, Points(s));
		Host.Seconds(0.5f);
		// Points is already 500 above, but the score text shows it only after half a second more.
		Assert.Equal("500", s.Score.text);
	}

	[Fact]
	public void AnAlienDropsInShowsItsHealthAndSmokeAndExplodesIntoItsNeighbours()
	{
		GameCenterSingleton.Instance.Initialize();
		alienSc al = null;
		assetScript near = null, far = null;
		LevelScene s = Level.Load(1, 1, new[] { W.Normal }, () =>
		{
			al = Level.Alien(-300, -200);
			al.GetComponent<assetScript>().numStates = 4;
			al.smoke3 = Host.MakePrefab(new GameObject("smoke3", typeof(ParticleSystem))).transform;
			near = Level.Piece("near", -200, -200);
			far = Level.Piece("far", 300, -200);
			Level.Alien(600, -200);     // keeps the level going
		});
		OTSprite sp = al.GetComponent<OTSprite>();
		Host.Frame();
		// It starts 444 high with its jet flame, its capsule hidden and its collider a trigger.
		Assert.Equal(444, sp.position.y);
		Assert.NotNull(al.transform.FindChild("bluefire(Clone)"));
		Assert.False(al.transform.FindChild("Capsule").gameObject.activeSelf);
		Assert.True(al.collider.isTrigger);
		Host.Seconds(1.5f);
		// After 1.5 s the alien has landed on its placed spot, its capsule is shown and its
		// collider is solid.
		Assert.Equal(new Vector2(-300, -200), sp.position);
		Assert.True(al.transform.FindChild("Capsule").gameObject.activeSelf);
		Assert.False(al.collider.isTrigger);
		Host.Seconds(1.6f);
		// The health bar, 60 above; the flame is gone.
		Transform bar = al.transform.FindChild("bar_emp(Clone)");
		Assert.Equal(-140, bar.position.y, 3);
		Assert.Null(al.transform.FindChild("bluefire(Clone)"));

		Collider rock = Solid("rock");
		Host.Contact(rock, al.collider, 600);
		Host.Seconds(0.6f);
		// 600 / 10 = 60 from 150 health leaves 90, so the bar's fill is 90 / 150 wide.
		Assert.Equal(90 / 150f, bar.GetChild(0).GetComponent<OTSprite>().size.x, 3);
		Assert.Null(al.transform.FindChild("smoke(Clone)"));
		// Each 300 contact takes 30 health. At 60 the smoke appears 10 units behind, and at 30 it
		// is swapped for smoke3. The 400 contact then takes 40, to -10, which destroys the alien.
		Hit(rock, al, 300);
		Transform smoke = al.transform.FindChild("smoke(Clone)");
		Assert.Equal(new Vector3(0, 0, 10), smoke.localPosition);
		Hit(rock, al, 300);
		Assert.False(smoke);
		Assert.NotNull(al.transform.FindChild("smoke3(Clone)"));

		Hit(rock, al, 400);
		Assert.False(al);
		// The blast pushes the piece 100 units away and leaves the one 600 units away asleep.
		Assert.True(near.rigidbody.velocity.x > 0);
		Assert.True(far.rigidbody.IsSleeping());
		// Breaking the alien scores 500 and completes 1_alien.
		Assert.Equal(500, Points(s));
		Assert.Equal(100, P("1_alien"));
		Assert.Equal(6.25f, PlayerPrefs.GetFloat("SOTC"));
	}

	[Fact]
	public void BreaksWaitThreeSecondsScoreByMaterialAndNothingAfterTheEnd()
	{
		alienSc al = null;
		assetScript early = null, wood = null, faller = null, late = null;
		LevelScene s = Level.Load(1, 1, new[] { W.Normal }, () =>
		{
			al = Level.Alien(-300, -200);
			early = Level.Piece("early", 0, -200);
			wood = Level.Piece("plank", 100, -200);
			wood.isWood = true;
			Make("splinter").transform.parent = wood.transform;
			faller = Level.Piece("faller", 400, -200);
			late = Level.Piece("late", 500, -200);
		});
		Collider rock = Solid("rock");
		Host.Seconds(1);
		// The piece is hit about 1 s into the level and still stands right after. It goes, scoring
		// 500, only once the clock passes 3 s.
		Host.Contact(rock, early.collider, 2100);
		Hit(rock, al, 2000);      // still dropping: its collider is a trigger
		Assert.True(early);
		Assert.Equal(150, al.GetComponent<assetScript>().curHealth);
		Host.Seconds(2);
		Assert.False(early);
		Assert.Equal(500, Points(s));

		// Wood pieces and their children are put on layer 12.
		Assert.Equal(12, wood.gameObject.layer);
		Assert.Equal(12, wood.transform.GetChild(0).gameObject.layer);
		// 2100 / 10 breaks the plank, and wood scores 100 where the plain piece scored 500.
		Hit(rock, wood, 2100);
		Assert.Equal(600, Points(s));
		Assert.StartsWith("exploWood", OTSound.Played[OTSound.Played.Count - 1].name);
		// A piece moved down to y -2100 is removed on the next frame and still scores 500.
		faller.transform.position = new Vector3(400, -2100, 0);
		Host.Frame();
		Assert.False(faller);
		Assert.Equal(1100, Points(s));

		// The last alien's break ends the level and adds 500 (1600 in all). A break after that
		// still removes the piece but adds nothing.
		Hit(rock, al, 2000);
		Assert.True(s.Manager.isEnd);
		Assert.Equal(1600, Points(s));
		Hit(rock, late, 2100);
		Assert.False(late);
		Assert.Equal(1600, Points(s));
	}

	[Fact]
	public void BurningAndBreakingCountTheirAchievements()
	{
		GameCenterSingleton.Instance.Initialize();
		// 499 earlier wood breaks, so the tnt's break brings 500_wood to 100.
		PlayerPrefs.SetInt("nWood", 499);
		alienSc al = null, al2 = null;
		assetScript tnt = null, tomato = null;
		LevelScene s = Level.Load(1, 1, new[] { W.Normal }, () =>
		{
			tnt = Level.Piece("tnt", 0, -200);
			tnt.isWood = true; tnt.explosive = true;
			al = Level.Alien(-300, -200);
			al2 = Level.Alien(-600, -200);
			tomato = Level.Piece("tomato", -900, -200);
			tomato.isTomato = true;
		});
		Host.Seconds(1.5f);
		// Fire sets the wood alight: the flame, 1_fire and the burn count, then 25 health each 0.25 s.
		Collider fire = Make("Fire", typeof(SphereCollider), typeof(setFire)).collider;
		fire.isTrigger = true;
		Host.Contact(fire, tnt.collider, 0);
		Host.Seconds(0.6f);
		Assert.Equal(125, tnt.curHealth);
		Assert.Equal(new Vector3(0, -200, -25), tnt.transform.FindChild("smallFire(Clone)").position);
		Assert.Equal(100, P("1_fire"));
		// Count-based achievements report count / target * 100. One burn of 1000 gives 0.1; below,
		// one TNT of 100 gives 1, one tomato of 500 gives 0.2 and one freeze of 25 gives 4.
		Assert.Equal(0.1, P("1000_burn"), 3);
		Host.Seconds(1.5f);
		// Below zero past 3 s: the explosive wood blows, with the explosive's sound.
		Assert.False(tnt);
		Assert.Equal(100, P("light_fuse"));
		Assert.Equal(1, P("100_TNT"));
		Assert.Equal(100, P("500_wood"));
		Assert.Contains(OTSound.Played, p => p.name == "exploGlass");
		// The tnt scores 100, as wood.
		Assert.Equal(100, Points(s));

		// An alien finished by a tomato earns veggie; one hit by an ice shard below zero counts a
		// freeze, though the shard, reported first, goes on the contact.
		Host.Contact(tomato.collider, al.collider, 2100);
		Host.Frames(3);
		Assert.Equal(100, P("veggie"));
		Assert.Equal(0.2, P("500_fruit"), 3);
		GameObject flake = Make("flake", typeof(BoxCollider), typeof(flakesc));
		flake.tag = "flake";
		flake.GetComponent<flakesc>().explosionPrefab = Host.MakePrefab(Make("flakeBurst"));
		Host.Contact(flake.collider, al2.collider, 1600);
		// The flake is gone straight after the contact, before any frame runs.
		Assert.False(flake);
		Assert.Equal(1, PlayerPrefs.GetInt("nFreeze"));
		Assert.Equal(4, P("25_freeze"));
	}
}
