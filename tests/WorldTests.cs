/*
 * Checks the background scroll and the components that change its speed, the background swaps and
 * gate sequences, the stage-select and debug screens, the test rigs and the small helper
 * components. Most tests spawn one component on a new object, advance time, then check positions,
 * colours, names and whether objects still exist. Plain builds a template through Engine.Prefab,
 * with a sprite and optional sprite children, and the asserts look for its "(Clone)" copies. Spawn
 * puts a component on a new object at a position. Background looks up the BackGround tag, so after
 * a swap it finds the current background.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 12 and 14: the backgrounds, the debug screens, the rigs and the small helpers.</summary>
public class WorldTests : GameTest
{
	static GameObject Background => GameObject.FindWithTag("BackGround");
	static GameObject Plain(string name, float x = 0, float y = 0, int children = 0) => Engine.Prefab(name, g =>
	{
		g.AddComponent<SpriteRenderer>();
		g.transform.position = new Vector3(x, y, 0);
		// The children are named after the template plus their index, and each gets its own
		// SpriteRenderer.
		for (int i = 0; i < children; i++) new GameObject(name + i).AddComponent<SpriteRenderer>().transform.parent = g.transform;
	});
	static T Spawn<T>(string name, float x = 0, float y = 0) where T : Component
	{
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		return g.AddComponent<T>();
	}

	[Fact]
	public void A_background_scrolls_by_its_speed_and_wraps_and_the_speed_changers_change_it()
	{
		Load(2);
		Engine.Step();
		BackGround_loop bg = Background.GetComponent<BackGround_loop>();
		Wait(1f);
		// A speed of 0.1 per second gives an offset of 0.1 after one second, and the material's
		// texture offset must match it.
		Assert.Equal(0.1f, bg.offset.y, 2);
		Assert.Equal(bg.offset, Background.GetComponent<Renderer>().material.mainTextureOffset);
		// 0.98 plus 0.05 gives 1.03, which must wrap to 0.03.
		bg.offset = new Vector2(0, 0.98f);
		Wait(0.5f);
		Assert.Equal(0.03f, bg.offset.y, 2);

		// Speed starts at 0.1 and dir adds 0.3, so it must be between the two values after 1.5
		// seconds and end at 0.4. After that the changer removes itself.
		Spawn<Accel_Background>("accel").dir = new Vector2(0, 0.3f);
		Wait(1.5f);
		Assert.InRange(bg.speed.y, 0.2f, 0.35f);
		Wait(2f);
		Assert.All(Object.FindObjectsOfType<BackGround_loop>(), b => Assert.Equal(0.4f, b.speed.y, 3));
		Assert.Null(GameObject.Find("accel"));
		Spawn<SetSpeed_Background>("set").dir = new Vector2(0, -0.2f);
		Engine.Step(2);
		// Exactly one loop must reach -0.2 within two steps.
		Assert.Equal(1, Object.FindObjectsOfType<BackGround_loop>().Count(b => b.speed.y == -0.2f));
		Assert.Null(GameObject.Find("set"));
	}

	[Fact]
	public void Change_background_cross_fades_to_the_next_background_keeping_the_scroll()
	{
		Load(2);
		Engine.Step();
		GameObject old = Background;
		GameObject dummy = Plain("dummy", 0, 0, 2);
		// The second child is raised 5 units, and the dummy drifts down at speed 1 while it fades.
		dummy.transform.GetChild(1).localPosition = new Vector3(0, 5, 0);
		dummy.AddComponent<Rigidbody2D>();
		ObjectVelocity v = dummy.AddComponent<ObjectVelocity>();
		v.dir = Vector2.up * -1; v.speed = 1;
		Change_Background change = Spawn<Change_Background>("change");
		change.bg = (GameObject)Resources.Load("BackGround/stage2");
		change.dummy = dummy;
		Wait(1f);
		// An alpha near half after one second means the cross-fade takes about two seconds.
		Assert.InRange(GameObject.Find("dummy(Clone)").GetComponent<SpriteRenderer>().color.a, 0.4f, 0.55f);
		Wait(1.1f);
		Assert.True(old == null);
		Assert.Equal("background2(Clone)", Background.name);
		BackGround_loop[] loops = Background.GetComponentsInTree();
		// The scroll is kept across the swap, so about 2.1 seconds at 0.1 per second gives an
		// offset near 0.21.
		Assert.InRange(loops[0].offset.y, 0.19f, 0.22f);
		// The third loop runs half a texture ahead of the first and wraps. For example, 0.21 gives
		// 0.71.
		Assert.Equal((loops[0].offset.y + 0.5f) % 1f, loops[2].offset.y, 2);
		Assert.Null(GameObject.Find("dummy(Clone)"));
		Assert.Null(GameObject.Find("change"));
	}

	[Fact]
	public void The_scene_changers_swap_the_background_or_open_the_gates()
	{
		Load(2);
		Engine.Step();
		ChangeFromForest forest = Spawn<ChangeFromForest>("forest");
		forest.cloud = Plain("cloud");
		forest.city = (GameObject)Resources.Load("BackGround/stage3");
		Engine.Step();
		// One step after the changer starts, the cloud copy must already be at y 6.5.
		Assert.Equal(6.5f, GameObject.Find("cloud(Clone)").transform.position.y);
		Wait(2.1f);
		Assert.Equal("background3(Clone)", Background.name);

		Plain("gate");
		// Two objects named gate exist, the template and a renamed copy, and both must be gone
		// after the swap.
		Object.Instantiate(Plain("gate")).name = "gate";
		ChangeEffect effect = Spawn<ChangeEffect>("effect");
		effect.newbg = (GameObject)Resources.Load("BackGround/stage4");
		// The clip is half a second long, with a "Newbg" entry at 0.5.
		effect.gameObject.AddComponent<Animator>().clip = new AnimationClipData(0.5f, (0.5f, "Newbg"));
		Wait(0.6f);
		Assert.Equal("background4(Clone)", Background.name);
		Assert.Null(GameObject.Find("gate"));

		Taikiken taikiken = Spawn<Taikiken>("taikiken");
		taikiken.taikiken = Plain("overlay");
		GameObject fire = Plain("fire");
		fire.AddComponent<TaikikenFire>();
		taikiken.fire = fire;
		taikiken.newbg = (GameObject)Resources.Load("BackGround/stage5");
		Wait(1.1f);
		Ship.transform.position = new Vector3(2, 1, 0);
		Engine.Step();
		// The fire copy follows the ship on the next step.
		Assert.Equal(new Vector3(2, 1, 0), GameObject.Find("fire(Clone)").transform.position);
		Assert.Equal("background4(Clone)", Background.name);
		// By about 3.6 seconds the overlay is fully opaque. The background changes about a second
		// later, and the overlay is gone by about 7.6 seconds.
		Wait(2.5f);
		Assert.Equal(1f, GameObject.Find("overlay(Clone)").GetComponent<SpriteRenderer>().color.a, 2);
		Wait(1f);
		Assert.Equal("background5(Clone)", Background.name);
		Wait(3f);
		Assert.Null(GameObject.Find("overlay(Clone)"));

		GameObject door = Plain("door");
		door.AddComponent<Animator>();
		Stage4Gate gate4 = Spawn<Stage4Gate>("gate4", 0, 8);
		gate4.gameObject.AddComponent<Rigidbody2D>();
		Object.Instantiate(door).transform.parent = gate4.transform;
		Object.Instantiate(door).transform.parent = gate4.transform;
		gate4.effect_black = Plain("black");
		Wait(1.1f);
		// The gate starts at y 8 and should be around y 5 after 1.1 seconds. By then the second
		// door's "Open" value is 1, and the black effect has not appeared yet.
		Assert.InRange(gate4.transform.position.y, 4.7f, 5.1f);
		Assert.Equal(1f, gate4.transform.GetChild(1).GetComponent<Animator>().GetFloat("Open"));
		Assert.Null(GameObject.Find("black(Clone)"));
		Wait(1.5f);
		Assert.Equal(-5f, GameObject.Find("black(Clone)").transform.position.z);
	}

	[Fact]
	public void Stage5_gate_stops_the_scroll_and_opens_over_the_next_background()
	{
		Load(2);
		Engine.Step();
		GameObject bg = Background;
		BackGround_loop loop = bg.GetComponent<BackGround_loop>();
		GameObject gate = Plain("gate5");
		gate.AddComponent<Rigidbody2D>();
		GameObject dummy = Plain("doors", 0, 0, 2);
		foreach (Transform t in dummy.transform) t.gameObject.AddComponent<Rigidbody2D>();
		Stage5Gate s = Spawn<Stage5Gate>("stage5gate");
		(s.gate, s.dummy, s.stage6) = (gate, dummy, Plain("stage6"));
		Wait(1f);
		Assert.Equal(6f, GameObject.Find("gate5(Clone)").transform.position.y, 1);
		Wait(1.6f);
		Assert.Equal(Vector2.zero, loop.speed);
		// Once the scroll stops, the doors are set to the stopped offset times -10.
		float y = loop.offset.y * -10f;
		Assert.Equal(y, GameObject.Find("doors(Clone)").transform.position.y, 3);
		Assert.Null(GameObject.Find("gate5(Clone)"));
		Assert.True(bg == null);
		Wait(0.6f);
		Assert.NotNull(GameObject.Find("stage6(Clone)"));
		// At the end the two doors move apart at 2 units a second each.
		Assert.Equal(-2f, GameObject.Find("doors(Clone)").transform.GetChild(0).GetComponent<Rigidbody2D>().velocity.x);
		Assert.Equal(2f, GameObject.Find("doors(Clone)").transform.GetChild(1).GetComponent<Rigidbody2D>().velocity.x);
	}

	[Fact]
	public void Debug_screens_load_the_select_scene_step_the_stage_and_toggle_debug_and_assist()
	{
		Spawn<LoadButtun>("load");
		Hold(0.02f, "click:Start");
		Assert.Equal(1, Engine.LoadedLevel);

		Engine.Reset();
		GameManagerGod.MAXSTAGE = 3;
		Spawn<StageSelect>("select");
		// The later check lands on 2 after two presses of next from 3, so the selection wraps
		// after MAXSTAGE.
		Hold(0.02f, "click:back");
		Assert.Equal(3, GameManagerGod.STARTSTAGE);
		Hold(0.02f, "click:next");
		Hold(0.02f, "click:next");
		Assert.Equal(2, GameManagerGod.STARTSTAGE);
		Hold(0.02f, "click:DEBUG : False");
		// The first ASSIST click changes the label to "ASSIST : True", so the second click finds
		// that button and turns assist off again.
		Hold(0.02f, "click:ASSIST : False");
		Hold(0.02f, "click:ASSIST : True");
		Assert.True(GameManagerGod.DEBUG);
		Assert.False(GameManagerGod.ASSIST);
		Hold(0.02f, "click:stage2");
		Assert.Equal(1, Engine.LoadedLevel);

		Load(2);
		Wait(3.1f);
		Pool_EnemyBullet pool = Pool_EnemyBullet.Instance;
		Engine.Step();
		// The ship must survive a bullet fired at its own position.
		pool.FireBullet_blue(0, 0, 0, Ship.transform);
		Wait(0.5f);
		Assert.NotNull(Ship);
	}

	[Fact]
	public void Test_rigs_spawn_fire_and_animate()
	{
		Load(2);
		Engine.Step();
		GameObject curve = Plain("curve");
		Bezier2 b = curve.AddComponent<Bezier2>();
		(b.controler, b.end) = (new Vector3(2, 2, 0), new Vector3(4, 0, 0));
		BezierTest rig = Spawn<BezierTest>("bezier");
		rig.go = curve;
		Wait(0.5f);
		Vector3 p = GameObject.Find("curve(Clone)").transform.position;
		Assert.InRange(p.x, 1.9f, 2.1f);
		Assert.Equal(p.x * (4 - p.x) / 4, p.y, 1);
		Wait(0.6f);
		// The rig keeps spawning curves, so about 1.1 seconds leaves 18 to 21 of them. Destroying
		// the rig then stops it.
		Assert.InRange(Object.FindObjectsOfType<Bezier2>().Length, 18, 21);
		Object.Destroy(rig.gameObject);

		Spawn<BomTest>("bomtest", 3, 4);
		Wait(0.6f);
		Assert.Equal(5, GameObject.FindGameObjectsWithTag("EnemyBullet").Length);
		Object.Destroy(GameObject.Find("bomtest"));

		TurretTest turret = Spawn<TurretTest>("turret");
		turret.gameObject.AddComponent<Animator>();
		// Each Space press flips the animator's "Fire" value between 1 and 0.
		Press("Space");
		Assert.Equal(1f, turret.GetComponent<Animator>().GetFloat("Fire"));
		Press("Space");
		Assert.Equal(0f, turret.GetComponent<Animator>().GetFloat("Fire"));

		shot_test shots = Spawn<shot_test>("shot_test", -3, 4);
		Engine.Step();
		// Five squares after one step, and 18 about a second later, while the spawner keeps
		// pointing up.
		Assert.Equal(5, GameObject.FindGameObjectsWithTag("EnemyBullet").Count(g => g.name == "orange_square(Clone)"));
		Wait(1.1f);
		Assert.Equal(18, GameObject.FindGameObjectsWithTag("EnemyBullet").Count(g => g.name == "orange_square(Clone)"));
		Assert.Equal(0f, Vector3.Angle(Vector3.up, shots.transform.up), 2);

		EnemyInstance spawner = Spawn<EnemyInstance>("spawner");
		(spawner.enemy, spawner.interbal, spawner.max) = (Plain("copy"), 0.5f, 3);
		Wait(1.1f);
		Assert.Equal(3, Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.name == "copy(Clone)"));
		Assert.NotNull(GameObject.Find("spawner"));
		Wait(0.5f);
		Assert.Null(GameObject.Find("spawner"));
	}

	[Fact]
	public void The_small_helpers_do_what_their_comments_say()
	{
		Load(2);
		Wait(3.1f);
		SelfDestroy empty = Spawn<SelfDestroy>("empty");
		SelfDestroy_time timed = Spawn<SelfDestroy_time>("timed");
		timed.waittime = 0.5f;
		SelfDisable group = Spawn<SelfDisable>("group");
		new GameObject("part").transform.parent = group.transform;
		ObjectVelocity mover = Spawn<ObjectVelocity>("mover");
		mover.gameObject.AddComponent<Rigidbody2D>();
		(mover.dir, mover.speed) = (new Vector2(3, 4), 2);
		Rotate_obj spin = Spawn<Rotate_obj>("spin");
		spin.angle = 1;
		RotateXturret turret = Spawn<RotateXturret>("turret");
		turret.angle = -2;
		Snipe snipe = Spawn<Snipe>("snipe", 0, 3);
		Spawn<WaitForBoss>("waiter").objectname = "boss";
		Spawn<WaitForBoss>("boss").objectname = "nothing";
		Wait(0.2f);
		Assert.False(empty.gameObject.activeSelf);
		Assert.True(group.gameObject.activeSelf);
		// dir (3, 4) normalises to (0.6, 0.8), and times speed 2 gives (1.2, 1.6).
		Assert.Equal(new Vector2(1.2f, 1.6f), mover.GetComponent<Rigidbody2D>().velocity);
		// The waiter leaves once an object named by its objectname exists. The one named boss
		// waits for an object that never appears.
		Assert.Null(GameObject.Find("waiter"));
		Assert.NotNull(GameObject.Find("boss"));
		Assert.Equal(10f, Vector3.Angle(Vector3.up, spin.transform.up), 1);
		// A negative angle turns the turret toward +x.
		Assert.Equal(20f, Vector3.Angle(Vector3.up, turret.transform.up), 1);
		Assert.True(turret.transform.up.x > 0);
		Wait(0.4f);
		Assert.True(timed == null);
		// Once its only child is hidden, the group hides itself on the next step. Start_particle
		// shows both again.
		group.transform.GetChild(0).gameObject.SetActive(false);
		Engine.Step();
		Assert.False(group.gameObject.activeSelf);
		group.Start_particle();
		Assert.True(group.transform.GetChild(0).gameObject.activeInHierarchy);
		Assert.True(Vector3.Angle(-snipe.transform.up, Ship.transform.position - snipe.transform.position) <= 5f);
		Ship.transform.position = new Vector3(3, 3, 0);
		// Turrets flipped about y turn the short way too, with the ship on either side (90 degrees in 17 frames).
		Snipe[] flipped = { Spawn<Snipe>("flipped", 0, 3), Spawn<Snipe>("flipped", 6, 3) };
		foreach (Snipe s in flipped) s.transform.Rotate(0, 180, 0);
		Engine.Step(20);
		Assert.All(flipped.Append(snipe), s => Assert.True(Vector3.Angle(-s.transform.up, Ship.transform.position - s.transform.position) <= 5f));

		GameObject boss = Plain("bossanim", 0, 0, 2);
		foreach (Transform t in boss.transform) t.GetComponent<Renderer>().material = new Material("glow");
		boss.AddComponent<BossAnimation>();
		// The template's BossAnimation animates only the copy that is checked.
		GameObject anim = Object.Instantiate(boss);
		Engine.Step();
		// On its first step the copy has no red, and its first child's emission is off. The second
		// child lights up later, and green is partway up by 1.3 seconds.
		Assert.Equal(0f, anim.GetComponent<SpriteRenderer>().color.r);
		Assert.False(anim.transform.GetChild(0).GetComponent<Renderer>().material.IsKeywordEnabled("_EMISSION"));
		Wait(0.6f);
		Assert.True(anim.transform.GetChild(1).GetComponent<Renderer>().material.IsKeywordEnabled("_EMISSION"));
		Wait(0.7f);
		Assert.InRange(anim.GetComponent<SpriteRenderer>().color.g, 0.3f, 0.95f);
	}
}

static class TreeExtensions
{
	/// <summary>
	/// Covers the root and its direct children only, in child order. A child without a
	/// BackGround_loop gives a null entry.
	/// </summary>
	public static BackGround_loop[] GetComponentsInTree(this GameObject g) =>
		new[] { g.GetComponent<BackGround_loop>() }.Concat(g.transform.Cast<Transform>().Select(t => t.GetComponent<BackGround_loop>())).ToArray();
}
