/*
 * Drives aiming and throwing in level 1_1 with an alien at (-300, -200): Load signs in to Game
 * Center first so throw milestones are recorded, then tests drag the level's joystick with Aim,
 * release it, and read the arm, aimer, trajectory dots, thrown rigidbody, animations and throw
 * counters. The throw velocity is the drag reversed and divided by 5: a drag of (45, -60) gives
 * (-9, 12), and the older Joystick's drag of (40, -30) gives (-8, 6). Counters in PlayerPrefs and
 * milestone progress are checked as throws cross 10, 100 and 1000.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using Xunit;
using W = levelInfo.wepTypes;

// Aim and throw.
public class ThrowTests : Game
{
	static LevelScene Load(params W[] weapons)
	{
		// Without Initialize reports are refused, and milestone progress would stay empty.
		GameCenterSingleton.Instance.Initialize();
		return Level.Load(1, 1, weapons, () => Level.Alien(-300, -200));
	}

	/// <summary>
	/// Maps a rotation in [0, 360) to (-180, 180], so 306.87 reads as -53.13 and a downward aim
	/// compares as a negative angle.
	/// </summary>
	static float Deg(float r) { return r > 180 ? r - 360 : r; }

	[Fact]
	public void ADragAimsTheReleaseThrowsAndTheNextWeaponFollows()
	{
		LevelScene s = Load(W.Normal, W.Bomb);
		Host.Frame();
		// An icon per weapon, 25 units apart from the HUD's point; the first is in hand, its icon gone.
		OTSprite[] icons = s.Info.WeaponsSP;
		Assert.Equal(2, icons.Length);
		Assert.Equal(22.4f, icons[0].position.x, 3);
		Assert.Equal(47.4f, icons[1].position.x, 3);
		Assert.Equal(-31.74f, icons[1].position.y, 3);
		Assert.Equal(new Vector2(41, 34), icons[1].size);
		Assert.False(icons[0].visible);
		Assert.True(icons[1].visible);
		Assert.Same(s.Body.weapNormal, s.Body.curW);
		Assert.Same(s.Body.pickupNormal, s.Body.body.animation);

		Host.Seconds(1.6f);
		s.Aim(45, -60);
		// Power 75 at atan(-60/45): the arm turns, the aimer grows to 75 %, the dots trace the path.
		Assert.Equal(-53.13f, Deg(s.Body.arm.rotation), 1);
		Assert.Equal(150, s.Joy.aimer.size.x, 2);
		Assert.True(s.Dots.activeSelf);
		// Dots 1 to 24 step left from x 300, the spawn point, each within 27 units of the one
		// before.
		for (int k = 1; k < 25; k++)
		{
			float x = s.Dots.transform.GetChild(k).position.x;
			Assert.InRange(x, 300 - 27 * k - 0.01f, 300 - 27 * (k - 1) + 0.01f);
		}

		Host.Release();
		Assert.False(s.Dots.activeSelf);
		Assert.False(s.Body.arm.visible);
		// The weapon clone appears two frames after the release, not at once.
		Assert.Null(GameObject.Find("weapNormal(Clone)"));
		Host.Frames(2);
		Rigidbody w = GameObject.Find("weapNormal(Clone)").rigidbody;
		Assert.Equal(new Vector3(300, -200, -50), w.transform.position);
		Assert.Equal(-9, w.velocity.x, 3);
		Assert.Equal(12, w.velocity.y, 3);
		Assert.True(s.Manager.inThrowMode);
		Assert.Same(s.Body.throwAngleC, s.Body.body.animation);
		// The first throw counts in nThrows and completes 1_shibshib, both as a saved value and as
		// reported progress.
		Assert.Equal(1, PlayerPrefs.GetInt("nThrows"));
		Assert.Equal(100, PlayerPrefs.GetFloat("1_shibshib"));
		Assert.Equal(100, GameCenterPlatform.Progress["1_shibshib"]);

		// The throw animation ends: the manager hands over the bomb.
		Host.Seconds(0.6f);
		Assert.Same(s.Body.weapBomb, s.Body.curW);
		Assert.Same(s.Body.pickupBomb, s.Body.body.animation);
		Assert.False(icons[1].visible);
	}

	[Fact]
	public void EarlyShortLeftwardLockedAndSpentDragsThrowNothing()
	{
		LevelScene s = Load(W.Normal, W.Normal);
		Host.Seconds(1);
		s.Aim(45, -60, 0);       // before 1.5 s
		Assert.Equal(0, s.Joy.aimer.size.x);
		Host.Release();
		Host.Seconds(1.1f);
		s.Aim(-45, -60);         // leftward
		Assert.Equal(0, s.Joy.aimer.size.x);
		Host.Release();
		Host.Seconds(1.1f);
		s.Aim(12, -12);          // 17 units
		Host.Release();
		s.Aim(45, -60, 0.3f);    // within a second of the last release
		Host.Release();
		Host.Frames(2);
		Assert.Equal(0, PlayerPrefs.GetInt("nThrows"));
		// After the ignored drags the joystick sprite is back at its rest point (380, -250).
		Assert.Equal(new Vector2(380, -250), s.Joy.GetComponent<OTSprite>().position);

		Host.Seconds(1);
		s.Throw(45, -60);
		Assert.Equal(1, PlayerPrefs.GetInt("nThrows"));
		// The second weapon is the last: once it is thrown, a pull throws nothing more. Each flies
		// to the middle, so the view following it stays at rest.
		GameObject.Find("weapNormal(Clone)").transform.position = Vector3.zero;
		Host.Seconds(1.1f);
		s.Throw(45, -60);
		Assert.Equal(2, PlayerPrefs.GetInt("nThrows"));
		// Every weapon is moved to the middle.
		foreach (weaponScript w in Object.FindObjectsOfType<weaponScript>()) w.transform.position = Vector3.zero;
		Host.Seconds(1.1f);
		s.Throw(45, -60);
		Assert.Equal(2, PlayerPrefs.GetInt("nThrows"));
	}

	[Fact]
	public void ThrowCountersReportAtTheirMilestonesPerWeapon()
	{
		// Both counts are one short of a milestone, so the next throw crosses 10 and the next ice
		// throw crosses 100.
		PlayerPrefs.SetInt("nThrows", 9);
		PlayerPrefs.SetInt("nThrowsIce", 99);
		LevelScene s = Load(W.Ice, W.Bomb, W.Fire);
		Host.Seconds(1.2f);
		// Calls the body's Throw directly, not through the joystick; the first argument picks the
		// animation here: -0.1 gives A, -1 gives D and -1.5 gives E.
		s.Body.Throw(-0.1f, 50);
		Assert.Same(s.Body.throwAngleA, s.Body.body.animation);
		Assert.Equal(100, GameCenterPlatform.Progress["10_shibshib"]);
		// 100_shibshib is saved as a count: 10 after ten throws, 11 after the eleventh.
		Assert.Equal(10, PlayerPrefs.GetFloat("100_shibshib"));
		Assert.Equal(100, GameCenterPlatform.Progress["100_ice"]);
		Host.Seconds(1.2f);
		Assert.Null(s.Body.OTT);  // ice keeps the zoom

		s.Body.Throw(-1, 100);
		Assert.Same(s.Body.throwAngleD, s.Body.body.animation);
		Assert.Equal(1, PlayerPrefs.GetFloat("100_bomb"));
		// The first bomb throw reports 1 for 100_bomb.
		Assert.Equal(1, GameCenterPlatform.Progress["100_bomb"]);
		Assert.Equal(11, PlayerPrefs.GetFloat("100_shibshib"));
		Host.Seconds(1.2f);

		// With nThrows at 999, the next throw is the thousandth.
		PlayerPrefs.SetInt("nThrows", 999);
		s.Body.Throw(-1.5f, 100);
		Assert.Same(s.Body.throwAngleE, s.Body.body.animation);
		Assert.Equal(100, GameCenterPlatform.Progress["1000_shibshib"]);
		Assert.Equal(1, GameCenterPlatform.Progress["100_fire"]);
		Assert.Equal(1, PlayerPrefs.GetInt("nThrowsFire"));
		Host.Frames(4);
		Assert.NotNull(s.Body.OTT);  // other weapons zoom out
	}

	[Fact]
	public void TheOlderJoystickAimsAndThrowsOnRelease()
	{
		Joystick j = null;
		LevelScene s = Level.Load(1, 1, new[] { W.Normal }, () =>
		{
			Level.Alien(-300, -200);
			// The old joystick rests at (380, 0), is draggable, and its aimer is 200 wide.
			j = Scenes.Sprite<OTSprite>("OldJoy", 380, 0, 120, 120).gameObject.AddComponent<Joystick>();
			j.GetComponent<OTSprite>().draggable = true;
			j.armSh = Scenes.Sprite<OTSprite>("oldArmSh", 0, 0, 10, 10);
			j.aimer = Scenes.Sprite<OTSprite>("oldAimer", 0, 0, 200, 200);
			BodyLogic b = Level.Current.Body;
			j.mainChar = b.body; j.mainArm = b.arm; j.bodlog = b;
		});
		Host.Seconds(0.6f);
		Vector3 p = OT.WorldToScreen(new Vector2(380, 0)), t = OT.WorldToScreen(new Vector2(420, 30));
		// Pulled above the rest point: the release throws nothing and the knob goes back.
		Host.Press(p.x, p.y);
		Host.Drag(t.x, t.y);
		Host.Release();
		Host.Frames(2);
		Assert.Equal(0, PlayerPrefs.GetInt("nThrows"));
		// A drag to (40, -30) from rest has length 50, half the 200-wide aimer, and angle
		// atan(-30/40) = -36.87 degrees.
		t = OT.WorldToScreen(new Vector2(420, -30));
		Host.Press(p.x, p.y);
		Host.Drag(t.x, t.y);
		Host.Seconds(0.4f);
		Assert.Equal(-36.87f, Deg(s.Body.arm.rotation), 1);
		Assert.Equal(100, j.aimer.size.x, 2);
		Host.Release();
		// With this joystick the weapon already exists right after the release.
		Rigidbody w = GameObject.Find("weapNormal(Clone)").rigidbody;
		Assert.Equal(-8, w.velocity.x, 3);
		Assert.Equal(6, w.velocity.y, 3);
		Assert.Equal(1, PlayerPrefs.GetInt("nThrows"));
	}
}
