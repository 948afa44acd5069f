/*
 * Drives each boss through a full fight in the game scene. Boss builds a rigged boss prefab,
 * adding the extra parts some boss types index by child number. Run registers that prefab as the
 * last wave of its stage and returns the live instance. The theory checks the health gauge, shots
 * before and after the boss drops below its form-change threshold, the slowdown and overlay of its
 * death, and the stage it unlocks in the statics and in save.dat. Fired counts pooled enemy
 * bullets plus cloned weapons whose names hold a listed fragment. A second test samples the
 * fortress's bombs and children every 0.05 s.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Job 9: every boss, brought in as a stage's last wave: gauge, attacks, form change, explosion and stage end.</summary>
public class BossTests : GameTest
{
	/// <summary>
	/// Every boss starts with this hp, and thresholds and the gauge are measured against it:
	/// threshold 0.5 puts the form change below 150.
	/// </summary>
	const float hp = 300;
	/// <summary>
	/// Fragments are matched with Contains, so "bom(" counts a clone named bom(Clone) but not
	/// bomexp(Clone).
	/// </summary>
	static readonly string[] shots = { "charge", "laser", "beam", "missile", "mine", "bom(", "child" };
	/// <summary>
	/// Recounted on each read. Callers keep the peak over samples, because shots leave the scene
	/// between samples.
	/// </summary>
	static int Fired => GameObject.FindGameObjectsWithTag("EnemyBullet").Length +
		Object.FindObjectsOfType<Transform>().Count(t => t.name.EndsWith("(Clone)") && shots.Any(t.name.Contains));

	/// <summary>Makes a child of the boss a part with its own script, as the prefab holds it.</summary>
	static void Part(Transform child, Type type)
	{
		// The tag, Big layer and collider make the part hittable like the body. Fill runs last, so
		// the added script gets index 2 and filled prefab fields.
		child.gameObject.tag = "Enemy";
		child.gameObject.layer = GameScenes.Layer("Big");
		child.gameObject.AddComponent<BoxCollider2D>();
		Rig.Fill(child.gameObject.AddComponent(type));
	}

	/// <summary>
	/// Rig.Enemy makes 13 child subtrees, indices 0 to 12, before this callback runs, and adds the
	/// boss script only after it.
	/// </summary>
	static GameObject Boss(Type type) => Rig.Enemy(type, "Big", 13, g =>
	{
		// The Snipe is present on child 2 but disabled.
		if (type == typeof(Stage1boss)) g.transform.GetChild(2).gameObject.AddComponent<Snipe>().enabled = false;
		if (type == typeof(Stage4boss))
		{
			// Adds a fourteenth subtree at index 13, which the next two lines give three more
			// subtrees and turn into the weapon part.
			Rig.Tree(g, 1);
			Rig.Tree(g.transform.GetChild(13).GetChild(2).gameObject, 3);
			Part(g.transform.GetChild(13), typeof(Stage4bossweapon));
		}
		if (type == typeof(Stage5boss))
		{
			// Child 12, the last of the 13, becomes the weapon part and gets four subtrees.
			Part(g.transform.GetChild(12), typeof(Stage5bossWeapon));
			Rig.Tree(g.transform.GetChild(12).GetChild(0).gameObject, 4);
			for (int i = 0; i < 2; i++)
			{
				var arm = new GameObject("arm" + i);
				Rig.Body(arm, "Big");
				Rig.Tree(arm, 2);
				arm.transform.parent = g.transform;
				// 3 * i - 1.5 puts arm0 at x -1.5 and arm1 at x 1.5, either side of the body.
				arm.transform.localPosition = new Vector3(3 * i - 1.5f, 0, 0);
				Rig.Fill(arm.AddComponent<Stage5bossArm>());
			}
		}
	});

	/// <summary>Loads the game at the stage with the boss as its last wave and waits for it.</summary>
	Boss Run(Type type, int stage)
	{
		// Start and max stage are both set before Load. The data table and the wave at index 3 of
		// that stage are also registered before it.
		GameManagerGod.STARTSTAGE = GameManagerGod.MAXSTAGE = stage;
		GameManagerGod.DEBUG = true;
		GameObject prefab = Boss(type);
		Enemy e = prefab.GetComponent<Enemy>();
		(e.index, e.hp) = (0, hp);
		Register("Data/EnemyData", Rig.Data());
		Register($"Wave/stage{stage}/3", Rig.Wave(prefab, 0, 6, 1));
		Load(2);
		Wait(0.5f);
		// The ship fires before the boss arrives, so its shots exist before the fight.
		Volleys();
		Wait(4.6f);
		// First throws if no enemy of exactly this type exists. The GetType comparison excludes
		// subclasses.
		return (Boss)Object.FindObjectsOfType<Enemy>().First(b => b.GetType() == type);
	}

	[Theory]
	[InlineData(typeof(Stage1boss), 1, 8f, 0.5f)]
	[InlineData(typeof(Stage1fortres), 1, 8f, 0.5f)]
	[InlineData(typeof(Stage2boss), 2, 8f, 0.5f)]
	[InlineData(typeof(Stage3Middleboss), 3, 8f, 0.5f)]
	[InlineData(typeof(Stage3boss), 3, 8f, 0.5f)]
	[InlineData(typeof(Stage4boss), 4, 8f, 0.5f)]
	[InlineData(typeof(Stage5boss), 5, 12f, 0.4f)]
	public void A_boss_takes_the_gauge_attacks_changes_form_and_its_explosion_ends_the_stage(Type type, int stage, float attack, float threshold)
	{
		Boss boss = Run(type, stage);
		Wait(1.5f);
		Assert.Equal(1f, GameObject.Find("Gage").transform.GetChild(0).localScale.x);
		int fired = 0;
		// Samples every 0.5 s for attack seconds and keeps the peak, so 8 s gives 16 samples.
		for (float t = 0; t < attack; t += 0.5f) { Wait(0.5f); fired = Math.Max(fired, Fired); }
		Assert.True(fired > 0, "attacks");

		// The ship's volleys, from the pool's shots made before the boss came, bring it past the threshold.
		float before = boss.hp;
		// Attacks one frame at a time until the first bigfire sound, for at most 1200 frames.
		// before holds hp from just before the last frame, so the asserts bracket the change. With
		// threshold 0.5, hp must cross from at least 150 to between 1 and 149.99.
		for (int i = 0; Count("bigfire") == 0 && i < 1200; i++) { before = boss.hp; Attack(boss.transform, i); }
		Assert.InRange(before, hp * threshold, hp);
		Assert.InRange(boss.hp, 1, hp * threshold - 0.01f);
		// The form change leaves no enemy bullet behind.
		Assert.Empty(GameObject.FindGameObjectsWithTag("EnemyBullet"));
		// The gauge's scale tracks hp / 300 to three decimals.
		Assert.Equal(boss.hp / hp, GameObject.Find("Gage").transform.GetChild(0).localScale.x, 3);
		fired = 0;
		for (float t = 0; t < attack; t += 0.5f) { Wait(0.5f); fired = Math.Max(fired, Fired); }
		Assert.True(fired > 0, "attacks after the form change");

		// Taken before the kill so the HUD's later move can be seen.
		Vector3 hud = GameObject.Find("GUI").transform.position;
		float wait = type == typeof(Stage5boss) ? 4.5f : 1f;
		// Keeps attacking until hp reaches 0, again within 1200 frames.
		for (int i = 0; boss.hp > 0 && i < 1200; i++) Attack(boss.transform, i);
		Wait(0.5f);
		// Half a second after the kill, other bosses show the ship's child 8 and halve time.
		if (type != typeof(Stage5boss))
		{
			Assert.True(Ship.transform.GetChild(8).gameObject.activeSelf);
			Assert.Equal(0.5f, Time.timeScale);
		}
		Wait(wait);
		Assert.InRange(GameObject.FindWithTag("MainCamera").GetComponent<ScreenOverlay>().intensity, 0.3f, 2.1f);
		Wait(1.5f);
		// Well after the kill, flag_clear must still be false and the HUD must have moved.
		Assert.False(Emitter.flag_clear);
		Assert.NotEqual(hud, GameObject.Find("GUI").transform.position);
		Wait(8f);
		Assert.True(boss == null);
		// Unlocks the next stage, capped at 5: stage 3 gives 4, and stage 5 stays 5. The save's
		// first int matches.
		Assert.Equal(Math.Min(stage + 1, 5), GameManagerGod.MAXSTAGE);
		Assert.Equal(Math.Min(stage + 1, 5), ReadSave()[0]);
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void The_fortress_bombs_burst_at_4_2_and_0_and_its_children_reach_their_rows_fire_and_leave()
	{
		Run(typeof(Stage1fortres), 1);
		var bursts = new System.Collections.Generic.HashSet<float>();
		var rows = new System.Collections.Generic.List<Vector3>();
		int aimed = 0, leaving = 0;
		// 600 steps of 0.05 s, or 30 s, each one sampled.
		for (int i = 0; i < 30 * 20; i++)
		{
			Wait(0.05f);
			foreach (GameObject b in GameObject.FindGameObjectsWithTag("EnemyBullet").Where(b => b.name == "bomexp(Clone)"))
				bursts.Add((float)Math.Round(b.transform.position.y, 2));
			foreach (Fortreschld c in Object.FindObjectsOfType<Fortreschld>())
			{
				Vector2 v = c.GetComponent<Rigidbody2D>().velocity;
				rows.Add(c.transform.position);
				// Counts samples in which a child moves down faster than 1 unit per second.
				if (v.y < -1) leaving++;
			}
			aimed = Math.Max(aimed, GameObject.FindGameObjectsWithTag("EnemyBullet").Count(b => b.name == "orange_small(Clone)"));
		}
		Assert.Equal(new[] { 0f, 2f, 4f }, bursts.OrderBy(y => y));
		Assert.Empty(Object.FindObjectsOfType<Stage1bossBom>());
		for (int i = 0; i < 10; i++)
		{
			// Two columns at x 3 and -3, each with rows from y 4 down to -0.5 in steps of 0.5,
			// matched within 0.1.
			Assert.Contains(rows, p => Vector3.Distance(p, new Vector3(3, 4 - 0.5f * i, 0)) < 0.1f);
			Assert.Contains(rows, p => Vector3.Distance(p, new Vector3(-3, 4 - 0.5f * i, 0)) < 0.1f);
		}
		Assert.True(aimed > 0 && leaving > 0);
		Assert.Equal(0, Engine.ErrorCount);
	}
}
