/*
 * Tests special weapons and level hazards by building level 1_1 with an alien at (-600, -200) plus
 * extra pieces, throwing through Fly, and feeding collisions through Host.Contact with a strength,
 * and taps at one fixed screen point. Fly waits out the opening, throws with a drag of (45, -60),
 * moves the clone to a chosen point and runs one frame, so a test sets where a weapon is without
 * simulating its flight. Destroyed objects are checked through Unity's false-when-destroyed
 * conversion, and clones are counted by name; sleeping bodies and Game Center progress are read
 * directly. The hazard test builds its own scene and signs in before loading it.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using Xunit;
using W = levelInfo.wepTypes;

// Special weapons and hazards.
public class WeaponTests : Game
{
	static LevelScene Load(W[] weapons, System.Action extra = null)
	{
		GameCenterSingleton.Instance.Initialize();
		// The extra builder runs after the alien, inside the same scene setup.
		return Level.Load(1, 1, weapons, () => { Level.Alien(-600, -200); if (extra != null) extra(); });
	}
	static double P(string id) { return GameCenterPlatform.Progress[id]; }
	static Collider Solid(string name) { return Make(name, typeof(BoxCollider)).collider; }
	/// <summary>
	/// Filters every loaded object of type T by exact name, so clones must be looked up with their
	/// "(Clone)" suffix.
	/// </summary>
	static T[] All<T>(string name) where T : Component { return System.Array.FindAll(Object.FindObjectsOfType<T>(), t => t.name == name); }
	static int Count(string name) { return All<Transform>(name).Length; }
	/// <summary>Throws after the level's opening and flies the weapon to a point, as physics would.</summary>
	static GameObject Fly(LevelScene s, string weapon, float x, float y)
	{
		Host.Seconds(2.1f);     // the view settles back first
		s.Throw(45, -60);
		GameObject w = GameObject.Find(weapon + "(Clone)");
		w.transform.position = new Vector3(x, y, w.transform.position.z);
		Host.Frame();
		return w;
	}
	/// <summary>
	/// Always the same screen point, (100, 700).
	/// </summary>
	static void TapScreen() { Host.Tap(100, 700); }

	[Fact]
	public void ATapDetonatesTheFlyingBombPushingWhatIsNear()
	{
		assetScript near = null, far = null;
		GameObject bullet = null;
		LevelScene s = Load(new[] { W.Bomb }, () =>
		{
			near = Level.Piece("near", -100, 0);
			far = Level.Piece("far", 300, 0);
			bullet = Make("bullet", typeof(BoxCollider), typeof(Rigidbody));
			bullet.tag = "bullet";
			bullet.transform.position = new Vector3(0, 100, 0);
		});
		GameObject bomb = Fly(s, "weapBomb", 0, 0);
		Assert.True(s.Manager.inThrowMode);
		TapScreen();
		Host.Frames(2);
		Assert.Equal(new Vector2(0, 0), GameObject.Find("bombExplosion(Clone)").GetComponent<OTSprite>().position);
		// The blast plays exploGlass with pan 1.
		Assert.Contains(OTSound.Played, p => p.name == "exploGlass" && p.pan == 1);
		Assert.Equal(100, P("1_bomb"));
		// near, at x -100, is pushed left, away from the blast at 0, while far at 300 stays
		// asleep.
		Assert.True(near.rigidbody.velocity.x < 0);
		Assert.True(far.rigidbody.IsSleeping());
		// A destroyed Unity object converts to false, so these show the bullet near the blast and
		// the bomb are both gone.
		Assert.False(bullet);
		Assert.False(bomb);
		Assert.False(s.Manager.inThrowMode);
	}

	[Fact]
	public void AWeaponIsMarkedByItsFirstHitAndGoesTwoSecondsLaterOrWhenItLeaves()
	{
		LevelScene s = Load(new[] { W.Normal, W.Normal });
		GameObject w = Fly(s, "weapNormal", -200, 0);
		weaponScript ws = w.GetComponent<weaponScript>();
		// A contact of strength 100 with a rock marks the first hit; a tap after that does not
		// fire the weapon.
		Host.Contact(w.collider, Solid("rock"), 100);
		Assert.True(ws.didHit);
		TapScreen();
		Assert.False(ws.handleFire);
		// The weapon goes 2 s after the hit: still there at 1.9 s, gone at 2.0 s, ending throw
		// mode.
		Host.Seconds(1.9f);
		Assert.True(s.Manager.inThrowMode);
		Host.Seconds(0.1f);
		Assert.False(w);
		Assert.False(s.Manager.inThrowMode);

		w = Fly(s, "weapNormal", 0, 0);
		TapScreen();
		Assert.True(w.GetComponent<weaponScript>().handleFire);
		// At x 3100 it is out of the level and goes on the next frame.
		w.transform.position = new Vector3(3100, 0, 0);
		Host.Frame();
		Assert.False(w);
		Assert.False(s.Manager.inThrowMode);
	}

	[Fact]
	public void TappedIceSpraysShardsUntilItHitsAndWakesTheLevel()
	{
		assetScript piece = null;
		LevelScene s = Load(new[] { W.Ice, W.Ice }, () => piece = Level.Piece("crate", 300, 0));
		GameObject ice = Fly(s, "weapIce", 0, 0);
		Assert.True(piece.rigidbody.IsSleeping());
		TapScreen();
		// 60 frames of spraying wake the crate at x 300 and leave 49 shard clones.
		Host.Frames(60);
		Assert.False(piece.rigidbody.IsSleeping());
		Assert.Equal(100, P("1_ice"));
		OTSprite[] shards = All<OTSprite>("iceShard(Clone)");
		Assert.Equal(49, shards.Length);
		Assert.Equal(9, shards[0].size.x, 3);
		Assert.Equal(32, shards[23].size.x, 3);
		Assert.Equal(7, shards[48].size.x, 3);

		// The first ice is moved to y -2100 so it leaves the level before the next throw.
		ice.transform.position = new Vector3(0, -2100, 0);
		ice = Fly(s, "weapIce", 0, 0);
		TapScreen();
		Host.Frames(4);
		Host.Contact(ice.collider, Solid("rock"), 100);
		// Counts every shard clone in the scene right after the hit; 10 more frames add none.
		int n = Count("iceShard(Clone)");
		Host.Frames(10);
		Assert.Equal(n, Count("iceShard(Clone)"));
		Assert.InRange(n, 51, 60);
	}

	/// <summary>
	/// Builds Rope &gt; segment &gt; link, where only the link has the collider, the rope tag and
	/// the layer, so fire that touches the link has to act on the whole Rope.
	/// </summary>
	static GameObject Rope(int layer)
	{
		GameObject r = Make("Rope"), link = Make("link", typeof(BoxCollider));
		link.transform.parent = Make("segment").transform;
		link.transform.parent.parent = r.transform;
		link.tag = "rope"; link.layer = layer;
		return r;
	}

	[Fact]
	public void FireBurnsLayerTwelvePiecesOnceAndCutsRopes()
	{
		assetScript wood = null, crate = null;
		GameObject rope = null, cord = null;
		LevelScene s = Load(new[] { W.Fire }, () =>
		{
			wood = Level.Piece("plank", 0, 0);
			wood.isWood = true;
			crate = Level.Piece("crate", 100, 0);
			rope = Rope(12); cord = Rope(0);
		});
		// The burning collider is the weapon's child named Fire.
		Collider fire = Fly(s, "weapFire", 0, 0).transform.FindChild("Fire").collider;
		// Only the piece with isWood set burns; the crate touched in the same frame does not.
		Host.Contact(fire, wood.collider, 0);
		Host.Contact(fire, crate.collider, 0);
		Host.Frame();
		Assert.True(wood.didBurn);
		Assert.False(crate.didBurn);
		// A second touch on the burnt plank adds no second small fire and leaves nBurn at 1.
		Host.Contact(fire, wood.collider, 0);
		Host.Frame();
		Assert.Equal(1, Count("smallFire(Clone)"));
		Assert.Equal(1, PlayerPrefs.GetInt("nBurn"));

		// The layer-12 rope is destroyed by the touch, and the layer-0 cord is kept.
		Host.Contact(fire, rope.GetComponentsInChildren<BoxCollider>()[0], 0);
		Host.Contact(fire, cord.GetComponentsInChildren<BoxCollider>()[0], 0);
		Host.Frame();
		Assert.False(rope);
		Assert.True(cord);
	}

	[Fact]
	public void TheCannonFiresBurstsUntilItsStandIsHitAndItsBulletsStopWeapons()
	{
		assetScript stand = null;
		LevelScene s = Load(new[] { W.Normal, W.Bomb }, () =>
		{
			stand = Level.Piece("stand", 0, 0);
			cannonSC c = Make("Cannon").AddComponent<cannonSC>();
			c.transform.parent = stand.transform;
			// The bullet prefab has a sprite, audio, collider, rigidbody, constant force and
			// bulletSC, and is tagged bullet.
			c.bullet = Make("bullet", typeof(OTSprite), typeof(AudioSource), typeof(BoxCollider), typeof(Rigidbody), typeof(ConstantForce), typeof(bulletSC)).transform;
			c.bullet.tag = "bullet";
			Host.MakePrefab(c.bullet);
		});
		// By 3.25 s three bullets exist, the third at (45, -30, -220).
		Host.Seconds(3.25f);
		OTSprite[] bullets = All<OTSprite>("bullet(Clone)");
		Assert.Equal(3, bullets.Length);
		Assert.Equal(new Vector3(45, -30, -220), bullets[2].transform.position);
		Host.Contact(Solid("rock"), stand.collider, 700);   // a damaged stand shoots no more bursts

		// A bullet stops a slipper (and dies), sets off a bomb, and leaves above the world.
		GameObject slipper = Fly(s, "weapNormal", 500, 0);
		Host.Contact(bullets[0].collider, slipper.collider, 10);
		Host.Frame();
		// The hit destroys both the slipper and the bullet, and leaves one desBUL effect.
		Assert.False(slipper);
		Assert.False(bullets[0]);
		Assert.Equal(1, Count("desBUL(Clone)"));
		Assert.Equal(100, P("1_bullet"));
		GameObject bomb = Fly(s, "weapBomb", 500, 0);
		Host.Contact(bullets[1].collider, bomb.collider, 10);
		Host.Frame();
		Assert.Equal(1, Count("bombExplosion(Clone)"));
		Assert.False(bomb);
		// Moved to y 2100, above the world, the last bullet is gone within two frames.
		bullets[2].position = new Vector2(45, 2100);
		Host.Frames(2);
		Assert.Equal(0, Count("bullet(Clone)"));   // and none came at 6.2 s
	}

	[Fact]
	public void HazardsAnswerHardHitsOnlyAndSpentEffectsAndBrokenJointsGo()
	{
		coffin cof = null;
		catManager cat = null;
		garbagesc bin = null;
		GameObject flake = null, boom = null, smoke = null, sound = null, link = null;
		Host.Scene("hazards", () =>
		{
			cof = Make("coffin", typeof(OTSprite), typeof(BoxCollider), typeof(coffin)).GetComponent<coffin>();
			cof.gg = Make("mummy", typeof(AudioSource));
			cof.gg.SetActive(false);
			bin = Scenes.Sprite<OTSprite>("garbage", 200, 0, 40, 60).gameObject.AddComponent<garbagesc>();
			bin.gameObject.AddComponent<AudioSource>(); bin.gameObject.AddComponent<BoxCollider>();
			cat = Scenes.Sprite<OTAnimatingSprite>("Cat", 0, -100, 60, 40).gameObject.AddComponent<catManager>();
			cat.jump = Scenes.Animation("jump", 5); cat.runA = Scenes.Animation("run", 4); cat.stay = Scenes.Animation("stay", 4);
			flake = Make("flake", typeof(BoxCollider), typeof(flakesc));
			flake.transform.position = new Vector3(10, 20, 0);
			flake.GetComponent<flakesc>().explosionPrefab = Host.MakePrefab(Make("flakeBurst"));
			OTAnimatingSprite b = Scenes.Sprite<OTAnimatingSprite>("boom", 0, 0, 10, 10);
			b.animation = Scenes.Animation("boomA", 3); b.looping = false;
			boom = b.gameObject; boom.AddComponent<desondeath>();
			smoke = Make("smoke", typeof(ParticleSystem), typeof(desondeath));
			sound = Make("desBUL", typeof(AudioSource), typeof(desonf));
			smoke.particleSystem.Play(); sound.audio.Play();
			link = Make("link", typeof(BoxCollider), typeof(HingeJoint), typeof(JointBreaker));
			link.hingeJoint.breakForce = 100;
		});
		GameCenterSingleton.Instance.Initialize();
		Host.Load("hazards");
		Host.Frame();
		OTAnimatingSprite cs = cat.GetComponent<OTAnimatingSprite>();
		// The cat starts hidden at (0, -260), not at the y -100 it was built with.
		Assert.Equal(new Vector2(0, -260), cs.position);
		Assert.False(cs.visible);
		Collider rock = Solid("rock");
		// Strength 50 on the coffin, 100 on the bin and 100 on the link, whose break force is 100,
		// change nothing.
		Host.Contact(rock, cof.collider, 50);
		Host.Contact(rock, bin.collider, 100);
		Host.Contact(rock, link.collider, 100);
		Host.Frame();
		Assert.False(cof.gg.activeSelf || cs.visible || !link.hingeJoint);
		// Strength 60 opens the coffin: the mummy's sound plays and the coffin stops rendering, so
		// its threshold is above 50 and at most 60.
		Host.Contact(rock, cof.collider, 60);
		Assert.True(cof.gg.audio.isPlaying);
		Assert.False(cof.renderer.enabled);
		Assert.Equal(100, P("coffin"));
		// 150 breaks the link and logs the force; the flake bursts even at strength 1, with the
		// burst at the flake's x and y and at z -500.
		Host.Contact(rock, link.collider, 150);
		Host.Contact(rock, flake.collider, 1);
		Host.Frame();
		Assert.Null(link.hingeJoint);
		Assert.Contains("A joint has just been broken!, force: 150", Host.Logs);
		Assert.False(flake);
		Assert.Equal(new Vector3(10, 20, -500), GameObject.Find("flakeBurst(Clone)").transform.position);
		// desondeath removes the sprite once its non-looping animation ends, but keeps the
		// particle and audio objects while they play.
		Host.Seconds(0.5f);
		Assert.False(boom);                 // its animation ended
		Assert.True(smoke && sound);        // still playing
		smoke.particleSystem.Stop(); sound.audio.Stop();
		Host.Seconds(3);
		Assert.False(smoke || sound);
		// The coffin renders again by now.
		Assert.True(cof.renderer.enabled);

		// A hard hit sends the cat: it jumps at the bin, runs 500 to the left at half size, then idles.
		Host.Contact(rock, bin.collider, 150);
		Host.Frame();
		// The cat appears at the bin's x 200 and jumps.
		Assert.Equal(new Vector2(200, -260), cs.position);
		Assert.True(cs.visible);
		Assert.Same(cat.jump, cs.animation);
		Assert.Equal(100, P("1_cat"));
		Host.Seconds(0.6f);
		Assert.Same(cat.runA, cs.animation);
		Host.Contact(rock, bin.collider, 150);   // once only
		Host.Seconds(4);
		// After the run it stands at 200 - 500 = -300, idling, at the 60 x 40 size it was built
		// with.
		Assert.Equal(new Vector2(-300, -260), cs.position);
		Assert.Same(cat.stay, cs.animation);
		Assert.Equal(new Vector2(60, 40), cs.size);
	}
}
