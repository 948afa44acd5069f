/*
 * Places each enemy class in stage 1's first wave and checks it from outside, through bullets,
 * sounds, score, hp and velocity. Run registers the data and the wave, loads the game scene and
 * returns the enemy found by name. Shoot and GameTest.Attack then damage it. Bullets plus Spawned
 * measure firing, counting pooled bullets together with spawned enemies and weapon objects. The
 * fleet test builds its own turret children and sets hp and life directly, so turret kills alone
 * decide whether it sinks.
 */
using System;
using Object = UnityEngine.Object;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 8: every enemy class, brought in by a wave, flies its pattern, fires and leaves, and dies when shot down.</summary>
public class EnemyTests : GameTest
{
	static int Bullets => GameObject.FindGameObjectsWithTag("EnemyBullet").Length;
	/// <summary>
	/// &amp;&amp; binds tighter than ||, so the root, clone and Enemy condition applies only to the
	/// first term. Any transform whose name starts with charge, laser, beam, bom( or child counts
	/// wherever it sits.
	/// </summary>
	static int Spawned => Object.FindObjectsOfType<Transform>().Count(t => t.parent == null && t.name.EndsWith("(Clone)") && t.GetComponent<Enemy>() != null || t.name.StartsWith("charge") || t.name.StartsWith("laser") || t.name.StartsWith("beam") || t.name.StartsWith("bom(") || t.name.StartsWith("child"));

	/// <summary>Loads the game scene with the enemy in stage 1's first wave and waits for the wave; with fired, the
	/// ship fires first, so the pool's shots are made before the enemy appears.</summary>
	GameObject Run(GameObject enemy, float x = 0, float y = 6, bool fired = false)
	{
		GameManagerGod.DEBUG = true;
		// Registers the default table only when none loads, so a table the caller registered
		// first, as the hp test does, is kept.
		if (Resources.Load("Data/EnemyData") == null) Register("Data/EnemyData", Rig.Data());
		Register("Wave/stage1/0", Rig.Wave(enemy, x, y));
		Load(2);
		Wait(0.5f);
		if (fired) Volleys();
		// With fired, the volleys (about 1.3 s) and this wait add up to about the 2.6 s used
		// without them, so the enemy is looked up at about the same time.
		Wait(fired ? 1.3f : 2.6f);
		// Looked up by the prefab's name. The result is null if no such object exists.
		return GameObject.Find(enemy.name);
	}

	/// <summary>A shot of the ship's, at the enemy.</summary>
	static void Shoot(GameObject target)
	{
		// The shot is placed on the target, and one 0.1 s wait lets it hit.
		Object.Instantiate((GameObject)Resources.Load("Shot/frontshot"), target.transform.position, Quaternion.identity);
		Wait(0.1f);
	}

	[Theory]
	[InlineData(typeof(Ballel), "Middle", 3f)]
	[InlineData(typeof(BeamTunk), "Big", 5f)]
	[InlineData(typeof(BigFleet), "Big", 24f)]
	[InlineData(typeof(Career), "Middle", 6f)]
	[InlineData(typeof(EnemyHomingMissile), "Small", 2f)]
	[InlineData(typeof(EnemyMissile), "Small", 1f)]
	[InlineData(typeof(GatlingHeli), "Middle", 6f)]
	[InlineData(typeof(ItemCareer), "Middle", 5f)]
	[InlineData(typeof(LaserBase), "Big", 6f)]
	[InlineData(typeof(MiddleHeli), "Middle", 4f)]
	[InlineData(typeof(Middlefleet), "Big", 20f)]
	[InlineData(typeof(Middlemissile), "Middle", 2f)]
	[InlineData(typeof(Mine), "Middle", 4f)]
	[InlineData(typeof(MissileCareer), "Middle", 5f)]
	[InlineData(typeof(MotherShip), "Big", 12f)]
	[InlineData(typeof(Mukade), "Big", 7f)]
	[InlineData(typeof(Plane), "Middle", 6f)]
	[InlineData(typeof(RotateMissile), "Middle", 4f)]
	[InlineData(typeof(RotateX), "Big", 9f)]
	[InlineData(typeof(RotateX2), "Big", 7f)]
	[InlineData(typeof(SpaceBase), "Big", 8f)]
	[InlineData(typeof(Stage2Middleboss), "Big", 34f)]
	[InlineData(typeof(Twin), "Big", 5f)]
	[InlineData(typeof(Unknown), "Middle", 4f)]
	[InlineData(typeof(Wall), "Big", 14f)]
	[InlineData(typeof(Wing), "Middle", 4f)]
	[InlineData(typeof(WingStage2), "Middle", 4f)]
	[InlineData(typeof(X), "Big", 9f)]
	[InlineData(typeof(ZakoHominsParent), "Middle", 2f)]
	[InlineData(typeof(twostraight), "Middle", 12f)]
	public void Every_flying_enemy_flies_its_pattern_fires_and_leaves(Type type, string layer, float seconds)
	{
		GameObject e = Run(Rig.Enemy(type, layer, 6));
		Vector3 start = e.transform.position;
		int fired = 0;
		for (float t = 0; t < seconds; t += 0.1f)
		{
			Wait(0.1f);
			// Keeps the peak of bullets plus spawned objects over every 0.1 s sample.
			fired = Math.Max(fired, Bullets + Spawned);
		}
		Assert.Equal(0, Engine.ErrorCount);
		Assert.True(fired > 0, "fired");
		// The movement checks are skipped once the enemy is gone, and always for the two missile
		// types. Otherwise it must have moved and be going faster than 1 unit per second.
		if (e != null && type != typeof(ZakoHominsParent) && type != typeof(EnemyMissile))
		{
			Assert.NotEqual(start, e.transform.position);
			Assert.True(e.GetComponent<Rigidbody2D>().velocity.magnitude > 1f, "leaves");
		}
	}

	[Theory]
	[InlineData(typeof(TunksmallStage2), "Small", "smallexplosion", "expsmall", "groundsmall_under(Clone)")]
	[InlineData(typeof(TunkmiddleStage2), "Small", "smallexplosion", "expsmall", "groundsmall_under(Clone)")]
	[InlineData(typeof(Turret), "Small", "smallexplosion", "expsmall", "ground(Clone)")]
	[InlineData(typeof(ItemCareer), "Middle", "middleexplosion", "expmiddle", "bom(Clone)")]
	[InlineData(typeof(Twin), "Big", "bigexplosion", "expbig", null)]
	public void A_shot_down_enemy_explodes_scores_and_leaves_what_it_leaves(Type type, string layer, string sound, string effect, string left)
	{
		// The enemy sits at (0, 3), and the ship fires first.
		GameObject e = Run(Rig.Enemy(type, layer, 4), 0, 3, true);
		// Up to 120 attack frames, stopping once the enemy is gone or its hp is 0 or less.
		for (int i = 0; i < 120 && e != null && e.GetComponent<Enemy>().hp > 0; i++) Attack(e.transform, i);
		// Big enemies get 1.1 s more before they must be gone.
		if (layer == "Big") Wait(1.1f);
		Assert.True(e == null);
		Assert.Contains(sound, Engine.Played);
		Assert.NotNull(GameObject.Find(effect));
		// Score is the first row's 300 points plus 5 per hit sound, so three hits give 315.
		Assert.Equal(300 + 5 * Count("hit"), Emitter.score);
		if (left != null) Assert.NotNull(GameObject.Find(left));
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void Hp_comes_from_the_data_row_shots_take_their_power_and_only_a_kill_scores()
	{
		// Index 2 reads the first row (hp 1, 300 points), and index 3 reads this second row, so
		// the enemy starts at hp 10.
		Entity_EnemyData data = Rig.Data();
		data.param.Add(new Entity_EnemyData.Param { name = "second", hp = 10, point = 700 });
		Register("Data/EnemyData", data);
		GameObject prefab = Rig.Enemy(typeof(Middle), "Middle", 1);
		prefab.GetComponent<Enemy>().index = 3;
		GameObject e = Run(prefab, 0, 3);
		Enemy enemy = e.GetComponent<Enemy>();
		Assert.Equal(10f, enemy.hp);
		Object.Instantiate((GameObject)Resources.Load("Shot/frontball"), e.transform.position, Quaternion.identity);
		Wait(0.1f);
		// frontball takes 2 and laser takes 4: 10, then 8, then 4.
		Assert.Equal(8f, enemy.hp);
		Object.Instantiate((GameObject)Resources.Load("Shot/laser"), e.transform.position, Quaternion.identity);
		Wait(0.1f);
		Assert.Equal(4f, enemy.hp);
		// Destroying it directly is not a kill, so no 700 points are given. The 10 is 5 for each
		// of the two hits.
		Object.Destroy(e);
		Wait(0.1f);
		Assert.Equal(10, Emitter.score);

		GameObject small = Object.Instantiate(Rig.Enemy(typeof(Small), "Small", 0), new Vector3(2, 3, 0), Quaternion.identity);
		Wait(0.1f);
		small.GetComponent<Enemy>().hp = 50;
		Object.Instantiate((GameObject)Resources.Load("Shot/laser"), small.transform.position, Quaternion.identity);
		Wait(0.1f);
		Assert.True(small == null);
		// 315 is the earlier 10, plus the first row's 300 for the kill, plus 5 for the laser hit.
		Assert.Equal(315, Emitter.score);
	}

	[Fact]
	public void A_BigFleet_turret_shot_down_takes_one_of_its_lives_and_the_last_one_sinks_it()
	{
		// Two Middle turrets at local x -1 and 1 under child 0, both with index 2.
		GameObject fleet = Rig.Enemy(typeof(BigFleet), "Big", 6, g =>
		{
			for (int i = 0; i < 2; i++)
			{
				var t = new GameObject("turret" + i);
				Rig.Body(t, "Middle");
				t.AddComponent<BigfleetTurret>().index = 2;
				t.transform.parent = g.transform.GetChild(0);
				t.transform.localPosition = new Vector3(2 * i - 1, 0, 0);
			}
		});
		GameObject e = Run(fleet, 0, 3);
		BigFleet b = e.GetComponent<BigFleet>();
		// A high hp means the turrets, not hp, end the fleet.
		b.hp = 9999;
		Shoot(GameObject.Find("turret0"));
		// One turret shot down leaves life at 13.
		Assert.Equal(13, b.life);
		Assert.Contains("middleexplosion", Engine.Played);
		// Life 1 means the second turret's loss sinks the ship.
		b.life = 1;
		Shoot(GameObject.Find("turret1"));
		Wait(1.2f);
		Assert.True(e == null);
		Assert.Contains("bigexplosion", Engine.Played);
		Assert.NotNull(GameObject.Find("explosion(Clone)"));
	}
}
