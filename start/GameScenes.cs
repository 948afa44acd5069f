/*
 * Runs once, before any scene loads, to set up everything the game looks up by name. It names the
 * layers, makes the sound clips, sprite sheets, materials and prefabs, stores them under the
 * Resources paths the scripts load from ("SE/", "BGM/", "Shot/", "Bullet/", "Effect/" and so on),
 * then registers the builders for scenes 0 to 2. Program.Main calls Register before
 * Engine.Reset(0), so the title scene and the pools find their assets. Prefabs are made through
 * Engine.Prefab, so they never run, and the small helpers below build the parts they share.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Unity's part: the project's assets (blank placeholder art, the prefabs the scenes and pools load,
/// the layer names) and the three scenes, built with the scripts that belong on them.
/// </summary>
public static class GameScenes
{
	/// <summary>
	/// Order matters: entry i becomes layer 8 + i, so Big is 8 and Player is 15.
	/// </summary>
	public static readonly string[] Layers = { "Big", "Middle", "Small", "EnemyBullet", "PlayerBullet", "PlayerLaser", "Item", "Player" };
	/// <summary>Blank SE clips by resource name, each named after the effect that plays it.</summary>
	static readonly string[] se_clips = { "gun29:shot", "gun00:hit", "SE_smallexplosion:smallexplosion", "bom36:middleexplosion",
		"bom16:bigexplosion", "bom14:bigfire", "mecha15:beam", "mecha13_d:lasercharge", "power09:bom", "bom13_b:bossexplosion",
		"alarm01:warning", "don03:fire", "bom11:hugeexplosion", "game_maoudamashii_9_jingle02:jingle", "freeze04:wake",
		"power32:extend", "cursor25:title", "cursor19:cursor", "cursor24:decide", "mecha23_c:accel", "warp01:launch",
		"cursor12:score", "mecha20:laser", "burst00:missile", "gas02:child", "shoot13:shot01", "gun10:move", "gun18_a:shot02", "shoot09:shot03" };
	/// <summary>
	/// BGMPlayer.playBGM loads these as "BGM/" plus the name.
	/// </summary>
	static readonly string[] bgm_clips = { "selectbgm", "stage1bgm", "stage2bgm", "stage3bgm", "stage4bgm", "stage5bgm", "bossbgm", "lastbossbgm", "truebossbgm" };

	/// <summary>
	/// For example, Layer("EnemyBullet") is 8 + 3 = 11. A name not in Layers gives 8 + (-1) = 7.
	/// </summary>
	public static int Layer(string name) => 8 + Array.IndexOf(Layers, name);

	/// <summary>Registers the layers, assets and scenes.</summary>
	public static void Register()
	{
		// Uses the same 8 + i mapping as Layer, so a layer's number and its name agree.
		for (int i = 0; i < Layers.Length; i++) LayerMask.SetName(8 + i, Layers[i]);
		// Each entry is split at ':'. The first part is the resource name under "SE/" and the
		// second is the name given to the clip.
		foreach (string[] c in se_clips.Select(c => c.Split(':'))) Resources.Register("SE/" + c[0], new AudioClip(c[1], 0.5f));
		foreach (string c in bgm_clips) Resources.Register("BGM/" + c, new AudioClip(c, 60f));
		Resources.RegisterAll("Sprite/stage", Sheet("stage", 5));
		Resources.RegisterAll("Sprite/mode", Sheet("mode", 2));
		// 39 sprites, one for each character of SpriteFont's 39-character table;
		// SystemFont.SetChar receives that index.
		Resources.RegisterAll("Sprite/font2", Sheet("font2", 39));
		// 38 sprites, one fewer than font2, since ScoreFont's table lacks the ':'.
		Resources.RegisterAll("Sprite/font3", Sheet("font3", 38));
		Resources.Register("Material/red", new Material("red"));
		Resources.Register("Material/green", new Material("green"));
		Resources.Register("Sprite/SpriteChar", Engine.Prefab("SpriteChar", g => { g.AddComponent<SpriteRenderer>(); g.AddComponent<ScoreChar>(); }));

		// 自機の弾 (frontball, frontshot, sideshot, backshot and the laser piece)
		foreach (string s in new[] { "frontball", "frontshot", "sideshot", "backshot", "laser" })
			Resources.Register("Shot/" + s, Engine.Prefab(s, g =>
			{
				// The laser piece goes on its own PlayerLaser layer; the other four shots share
				// PlayerBullet.
				g.layer = Layer(s == "laser" ? "PlayerLaser" : "PlayerBullet");
				var pb = g.AddComponent<PlayerBullet>();
				// For example, frontball gets speed 15, angle 0 and power 2, and laser gets speed
				// 20, angle 3 and power 1.
				pb.speed = s == "laser" ? 20f : 15f; pb.angle = s == "frontball" ? 0f : 3f; pb.power = s == "frontball" ? 2f : 1f;
				Body(g, 0.15f);
				// The 1-second clip hides the shot when it ends, so Pool_PlayerShot.GetShot finds
				// it inactive and reuses it.
				Pooled(g, 1f);
			}));
		Resources.Register("Shot/lasercharge_red", Engine.Prefab("lasercharge_red", g => g.AddComponent<SpriteRenderer>()));

		// 敵の弾 (five shapes in three colours) and the bomb explosion
		GameObject vanish = Engine.Prefab("bullet_vanish", g => { g.AddComponent<SpriteRenderer>(); g.AddComponent<SelfDestroy_time>().waittime = 0.3f; });
		// 3 colours × 5 shapes make 15 prefabs, such as "Bullet/orange_small". Big ones get radius
		// 0.2 and the rest 0.08; each hides after 6 s.
		foreach (string c in new[] { "blue", "green", "orange" })
			foreach (string s in new[] { "big", "cross", "rotate", "small", "square" })
				Resources.Register($"Bullet/{c}_{s}", Engine.Prefab($"{c}_{s}", g => EnemyShot(g, vanish, s == "big" ? 0.2f : 0.08f, 6f)));
		// The burst that Stage1bossBom asks the enemy bullet pool for: radius 0.8, hidden after
		// 0.6 s.
		Resources.Register("Bullet/bomexp", Engine.Prefab("bomexp", g => EnemyShot(g, vanish, 0.8f, 0.6f)));

		// エフェクト
		foreach (string e in new[] { "effect_pbullet", "smog", "effect_laser", "explosion_small", "explosion_middle", "explosion_big", "fire_big" })
			Resources.Register("Effect/" + e, Engine.Prefab(e, g => Pooled(g, 0.5f)));
		// Three bit children, each hiding itself after 0.4 s.
		Resources.Register("Effect/piece", Engine.Prefab("piece", g =>
		{
			g.AddComponent<SelfDisable>();
			for (int i = 0; i < 3; i++) Pooled(Child(g, "bit" + i, 0, 0), 0.4f);
		}));
		foreach (string e in new[] { "explosion_bossfire", "explosion_boss", "explosion_bosscore", "groundsmall_under" })
			Resources.Register("Effect/" + e, Engine.Prefab(e, g => { g.AddComponent<SpriteRenderer>(); g.AddComponent<SelfDestroy_time>().waittime = 2f; }));

		// 自機とミス・復活
		GameObject ship = Engine.Prefab("Player", Ship);
		// Built after the ship and before PlayerDestroy because each holds a reference to the
		// prefab made before it. Events fire at 0 s and at the clip's end, 0.5 s.
		GameObject instance = Engine.Prefab("PlayerInstance", g =>
		{
			g.AddComponent<SpriteRenderer>();
			g.AddComponent<PlayerInstance>().player = ship;
			g.AddComponent<Animator>().clip = new AnimationClipData(0.5f, (0f, "OnAnimationStart"), (0.5f, "OnAnimationFinish"));
		});
		Resources.Register("Effect/PlayerDestroy", Engine.Prefab("PlayerDestroy", g =>
		{
			g.AddComponent<SpriteRenderer>();
			g.AddComponent<PlayerDestroy>().playerInstance = instance;
			g.AddComponent<Animator>().clip = new AnimationClipData(1f, (1f, "OnAnimationFinish"));
		}));
		// The Game scene loads this prefab as the Emitter's player.
		Resources.Register("Player", ship);

		// ボムアイテムと取得エフェクト
		GameObject bom_effect = Engine.Prefab("bom_effect", g => Pooled(g, 0.5f));
		Resources.Register("Item/bom", Engine.Prefab("bom", g =>
		{
			g.layer = Layer("Item");
			g.AddComponent<SpriteRenderer>();
			g.AddComponent<BomItem>().effect = bom_effect;
			Body(g, 0.3f);
		}));

		// 背景 (BackGround_loop on the root and on two children)
		for (int i = 1; i <= 5; i++)
			Resources.Register("BackGround/stage" + i, Engine.Prefab("background" + i, g =>
			{
				// Every layer of the background scrolls at 0.1 texture units a second in y.
				// BackGround_loop wraps the offset at 1, so the pattern repeats every 10 s.
				g.tag = "BackGround";
				Scroll(g);
				Scroll(Child(g, "layer0", 0, 0));
				Scroll(Child(g, "layer1", 0, 0));
			}));
		Resources.Register("lastanim", Engine.Prefab("lastanim", g => { g.AddComponent<SpriteRenderer>(); g.AddComponent<Animator>().clip = new AnimationClipData(3f); }));

		// These numbers are the n that Application.LoadLevel(n) and Engine.Reset take.
		Engine.RegisterScene(0, Title);
		Engine.RegisterScene(1, Select);
		Engine.RegisterScene(2, Game);
	}

	/// <summary>
	/// Sprites are named name_0 up to name_(count-1), in order, so LoadAll(...)[0] is name_0.
	/// </summary>
	static Sprite[] Sheet(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite(name + "_" + i)).ToArray();

	static GameObject Child(GameObject parent, string name, float x, float y, float angle = 0f, bool active = true, float z = 0f)
	{
		var g = new GameObject(name);
		// The parent is set before localPosition, so x, y and z are relative to the parent.
		g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		// angle is in degrees about z. With active false the child starts hidden.
		g.transform.Rotate(0, 0, angle);
		g.SetActive(active);
		return g;
	}

	static void Body(GameObject g, float radius)
	{
		g.AddComponent<SpriteRenderer>();
		// Gravity is off so bodies move only by their scripts.
		g.AddComponent<Rigidbody2D>().gravityScale = 0;
		g.AddComponent<CircleCollider2D>().radius = radius;
	}

	/// <summary>Pooled objects hide themselves when their clip ends, through AnimationFinish.</summary>
	static void Pooled(GameObject g, float length)
	{
		// Body has often added a renderer already (shots, enemy bullets); this check stops a
		// second one being added.
		if (g.GetComponent<SpriteRenderer>() == null) g.AddComponent<SpriteRenderer>();
		g.AddComponent<AnimationFinish>();
		// The one event sits at the clip's end, so the object hides after exactly length seconds.
		g.AddComponent<Animator>().clip = new AnimationClipData(length, (length, "OnAnimationFinish"));
	}

	static void EnemyShot(GameObject g, GameObject vanish, float radius, float life)
	{
		g.tag = "EnemyBullet";
		g.layer = Layer("EnemyBullet");
		g.AddComponent<EnemyBullet>().effect = vanish;
		Body(g, radius);
		Pooled(g, life);
	}

	static void Scroll(GameObject g)
	{
		g.AddComponent<SpriteRenderer>().material = new Material("background");
		// Each layer gets its own material, so its offset is set apart from the others.
		g.AddComponent<BackGround_loop>().speed = new Vector2(0, 0.1f);
	}

	/// <summary>The ship: 0 front (8), 1 ball (2), 2 right (9), 3 left (9), 4 back (5), 5 muzzle flashes (6), 6 laser, 7 core, 8 shield.</summary>
	static void Ship(GameObject g)
	{
		g.tag = "Player";
		g.layer = Layer("Player");
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<Animator>();
		g.AddComponent<CircleCollider2D>().radius = 0.08f;
		// Muzzle groups: 8 front children at x -0.35 to 0.35 in steps of 0.1; right children
		// turned 0, -10 … -80 degrees; left mirrored; back children at 170, 175 … 190 degrees.
		GameObject front = Child(g, "front", 0, 0.4f), ball = Child(g, "ball", 0, 0.3f), right = Child(g, "right", 0.2f, 0.2f),
			left = Child(g, "left", -0.2f, 0.2f), back = Child(g, "back", 0, -0.3f), fire = Child(g, "shotfire", 0, 0), laser = Child(g, "laser", 0, 0.5f);
		for (int i = 0; i < 8; i++) Child(front, "front" + i, -0.35f + 0.1f * i, 0);
		for (int i = 0; i < 2; i++) Child(ball, "ball" + i, i == 0 ? -0.5f : 0.5f, 0);
		for (int i = 0; i < 9; i++) { Child(right, "right" + i, 0, 0, -10f * i); Child(left, "left" + i, 0, 0, 10f * i); }
		for (int i = 0; i < 5; i++) Child(back, "back" + i, -0.2f + 0.1f * i, 0, 180f - 10f + 5f * i);
		// The six muzzle flashes start hidden and have renderers, unlike the bare muzzle points.
		for (int i = 0; i < 6; i++) Child(fire, "fire" + i, 0, 0, 0, false).AddComponent<SpriteRenderer>();
		for (int i = 0; i < 2; i++) Child(laser, "laser" + i, i == 0 ? -0.15f : 0.15f, 0, 0, false);
		Child(g, "core", 0, 0);
		Child(g, "shield", 0, 0, 0, false).AddComponent<SpriteRenderer>();
	}

	static GameObject Sprite(GameObject parent, string name, float x, float y, bool active = true)
	{
		GameObject g = Child(parent, name, x, y, 0, active);
		g.AddComponent<SpriteRenderer>();
		return g;
	}

	/// <summary>Scene 0: the title and its blinking prompt.</summary>
	static void Title()
	{
		new GameObject("Title").AddComponent<Title>();
		var text = new GameObject("TitleText");
		text.AddComponent<TitleText>();
		for (int i = 0; i < 2; i++) Sprite(text, "prompt" + i, i, -2);
	}

	/// <summary>Scene 1: the three menu rows (label, arrows, value), the falling back and the catapult.</summary>
	static void Select()
	{
		var gui = new GameObject("SelectGUI");
		gui.AddComponent<Rigidbody2D>().gravityScale = 0;
		for (int row = 0; row < 3; row++)
		{
			// Rows stand at y 1, 0 and -1.
			GameObject r = Child(gui, "row" + row, 0, 1 - row);
			Sprite(r, "label", -1, 0);
			GameObject arrows = Child(r, "arrow", 0, 0);
			// Only the first row, the stage choice, shows its arrows at first.
			Sprite(arrows, "left", -2, 0).GetComponent<SpriteRenderer>().enabled = row == 0;
			Sprite(arrows, "right", 2, 0).GetComponent<SpriteRenderer>().enabled = row == 0;
			// Row 0 starts on the first stage sprite and row 1 on the first mode sprite; row 2
			// gets no sprite.
			Sprite(r, "value", 1, 0).GetComponent<SpriteRenderer>().sprite = row == 0 ? Resources.LoadAll<Sprite>("Sprite/stage")[0] : row == 1 ? Resources.LoadAll<Sprite>("Sprite/mode")[0] : null;
		}
		gui.AddComponent<SelectGUI>();
		var back = new GameObject("SelectBack");
		back.AddComponent<SpriteRenderer>();
		back.AddComponent<Rigidbody2D>().gravityScale = 0;
		back.AddComponent<SelectBack>();
		var catapalt = new GameObject("Catapalt");
		Sprite(catapalt, "base", 0, -3);
		Sprite(catapalt, "ship", 0, -3);
		catapalt.AddComponent<Catapalt>();
	}

	/// <summary>Scene 2: the Emitter with its banner, bonus lines, game over and warning signs, the HUD and the camera.</summary>
	static void Game()
	{
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<ScreenOverlay>();

		var emitter = new GameObject("Emitter");
		// The banner and the bonus lines slide in to their places at z -0.5.
		Child(emitter, "stagename", 0, 1, 0, false, -0.5f).AddComponent<SpriteRenderer>();
		// Child 0 is the stagename banner just added, so its body lets it slide in.
		emitter.transform.GetChild(0).gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
		for (int i = 1; i <= 3; i++)
		{
			// Bonus lines sit at x -2, y 3, 2 and 1, hidden until shown.
			GameObject line = Child(emitter, "bonus" + i, -2, 4 - i, 0, false, -0.5f);
			line.AddComponent<Rigidbody2D>().gravityScale = 0;
			line.AddComponent<SpriteFont>();
		}
		Sprite(emitter, "gameover", 0, 0, false);
		Sprite(emitter, "warning", 0, 0, false);
		Emitter em = emitter.AddComponent<Emitter>();
		em.player = (GameObject)Resources.Load("Player");
		// One entry for each of the five stages.
		em.countmax = new[] { 3, 3, 3, 3, 3 };
		// Fills slots 0 to 4 with stage1 to stage5.
		for (int i = 0; i < 5; i++) em.background[i] = (GameObject)Resources.Load("BackGround/stage" + (i + 1));
		em.lastanim = (GameObject)Resources.Load("lastanim");

		var gui = new GameObject("GUI");
		gui.AddComponent<myGUI>();
		Child(gui, "ScoreFont", -3.5f, 4.6f).AddComponent<ScoreFont>();
		Child(gui, "HiScoreFont", 0.5f, 4.6f).AddComponent<HiScoreFont>();
		GameObject bom = Child(gui, "CountBom", -3.5f, -4.6f), life = Child(gui, "CountLife", -3.5f, 4.2f), zanki = Child(gui, "CountZanki", 2f, -4.6f);
		// Icons are spaced 0.4 apart: 5 bombs, 3 life and 5 zanki.
		for (int i = 0; i < 5; i++) Sprite(bom, "bom" + i, 0.4f * i, 0);
		for (int i = 0; i < 3; i++) Sprite(life, "life" + i, 0.4f * i, 0);
		for (int i = 0; i < 5; i++) Sprite(zanki, "zanki" + i, 0.4f * i, 0);
		bom.AddComponent<CountBom>(); life.AddComponent<CountLife>(); zanki.AddComponent<CountZanki>();
		GameObject mode = Child(gui, "ModeGUI", 3f, 4.6f);
		Sprite(mode, "assist", 0, 0); Sprite(mode, "original", 0, 0);
		mode.AddComponent<ModeGUI>();
		GameObject gage = Child(gui, "Gage", 0, 4.9f);
		gage.AddComponent<SpriteRenderer>().enabled = false;
		Sprite(gage, "bar", 0, 0, false);
		gage.AddComponent<Gage>();
	}
}
