/*
 * Plays whole runs in the game scene. Stage 1's waves are registered from WavePrefab, time moves
 * on with Wait, and asserts check the banner, wave order, music, boss warning, bonus text, score
 * and save.dat. Glyphs reads one text line under the Emitter as sprite names, null where a glyph
 * has no sprite. Shoot_ship causes a miss through the enemy bullet pool. Tests set the
 * GameManagerGod statics and flag_clear themselves.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 3 and 6: a game run through its stages, and the miss, respawn and game over.</summary>
public class RunTests : GameTest
{
	/// <summary>A wave prefab with the given number of plain children.</summary>
	static GameObject WavePrefab(string name, float waittime, bool fast, int children) => Engine.Prefab(name, g =>
	{
		Wave w = g.AddComponent<Wave>();
		w.waittime = waittime; w.flag_fast = fast;
		// Plain members with no script, so a test can end a wave by destroying them.
		for (int i = 0; i < children; i++) new GameObject("member").transform.parent = g.transform;
	});

	static AudioSource Music => GameObject.Find("BGMPlayer").GetComponent<AudioSource>();
	static string[] Glyphs(int line) => Emitter.transform.GetChild(line).Cast<Transform>().Select(t => t.GetComponent<SpriteRenderer>().sprite?.name).ToArray();

	[Fact]
	public void A_stage_plays_its_waves_then_the_boss_and_clears_with_bonuses_and_a_save()
	{
		GameManagerGod.HISCORE_ORIGINAL = 30000;
		// Three waves: w0 waits 1 s, w1 waits 100 s with flag_fast, and w2 waits 2 s.
		Register("Wave/stage1/0", WavePrefab("w0", 1f, false, 1));
		Register("Wave/stage1/1", WavePrefab("w1", 100f, true, 1));
		Register("Wave/stage1/2", WavePrefab("w2", 2f, false, 1));
		Load(2);
		Engine.Step();
		Assert.Equal(30000, GameManagerGod.HISCORE);
		Assert.Equal("background1(Clone)", GameObject.FindWithTag("BackGround").name);
		Assert.NotNull(Ship.GetComponent<Player>());
		Assert.Equal("stage1bgm", Music.clip.name);
		Transform banner = Emitter.transform.GetChild(0);
		Assert.Equal("stage_0", banner.GetComponent<SpriteRenderer>().sprite.name);
		Wait(1.5f);
		Assert.InRange(banner.position.x, -0.1f, 0.1f);
		Wait(1.6f);
		Assert.NotNull(GameObject.Find("w0(Clone)"));
		Assert.Null(GameObject.Find("w1(Clone)"));
		Wait(1f);
		Assert.False(banner.gameObject.activeSelf);
		GameObject w1 = GameObject.Find("w1(Clone)");
		// Destroying w1's only member brings w2 within 0.1 s, long before its 100 s.
		Object.Destroy(w1.transform.GetChild(0).gameObject);
		Wait(0.1f);
		Assert.NotNull(GameObject.Find("w2(Clone)"));
		Wait(0.5f);
		// The stage music is part way through fading, then stops before the warning.
		Assert.InRange(Music.volume, 0.1f, 0.9f);
		Wait(0.6f);
		Assert.False(Music.isPlaying);
		Assert.Equal(0, Count("warning"));
		Wait(1f);
		Assert.Equal(1, Count("warning"));
		Assert.True(Emitter.transform.GetChild(5).gameObject.activeSelf);
		Wait(3.3f);
		Assert.Equal("bossbgm", Music.clip.name);
		Assert.False(Emitter.transform.GetChild(5).gameObject.activeSelf);

		Wait(5f);
		Assert.Equal(1, GameManagerGod.MAXSTAGE);
		Emitter.flag_clear = false;
		Wait(4.7f);
		// The line has one glyph per character of the bonus text. Indices 6 and 14 are spaces, so
		// they are null.
		Assert.Equal("BOMBER BONUS : 5000 × 3".Length, Glyphs(1).Length);
		Assert.Equal(new[] { "font2_1", "font2_14", "font2_12", null, "font2_38", null, "font2_31", "font2_36" }, Glyphs(1).Where((g, i) => new[] { 0, 1, 2, 6, 13, 14, 15, 16 }.Contains(i)));
		Assert.Equal("font2_28", Glyphs(2).Last());
		Assert.Equal("font2_36", Glyphs(3).Last());
		// The stage score is 45000, which the test assembles as 15000 + 20000 + 10000.
		Assert.Equal(15000 + 20000 + 10000, Emitter.score);
		Wait(3f);
		Assert.Equal(2, GameManagerGod.MAXSTAGE);
		// The save holds stage 2, assist hiscore 0, and 45000, which beats the 30000 original
		// hiscore.
		Assert.Equal(new[] { 2, 0, 45000 }, ReadSave());
		Assert.Equal("stage2bgm", Music.clip.name);
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void The_last_stage_plays_the_last_boss_music_and_ends_with_the_animation_at_the_ship()
	{
		GameManagerGod.STARTSTAGE = GameManagerGod.MAXSTAGE = 5;
		GameManagerGod.ASSIST = true;
		GameManagerGod.HISCORE_ASSIST = 777;
		Load(2);
		// At 6.3 s the last boss music plays, and the assist ship is the ship.
		Wait(6.3f);
		Assert.Equal(777, GameManagerGod.HISCORE);
		Assert.Equal("lastbossbgm", Music.clip.name);
		Assert.NotNull(Ship.GetComponent<PlayerAssist>());
		Ship.transform.position = new Vector3(1, -3, 0);
		Emitter.flag_clear = false;
		Wait(10.8f);
		Assert.Equal(5, GameManagerGod.MAXSTAGE);
		Assert.Null(Ship);
		// The last animation appears where the ship was moved, (1, -3).
		Assert.Equal(new Vector3(1, -3, 0), GameObject.Find("lastanim(Clone)").transform.position);
	}

	[Fact]
	public void With_no_ship_after_the_last_stage_the_title_loads()
	{
		GameManagerGod.STARTSTAGE = 5;
		Load(2);
		Wait(6.3f);
		Emitter.flag_clear = false;
		Wait(4f);
		// With the ship gone after the clear, the title loads within 3 s.
		Object.Destroy(Ship);
		Wait(3f);
		Assert.Equal(0, Engine.LoadedLevel);
	}

	/// <summary>An enemy bullet from the pool, still, on the ship.</summary>
	static void Shoot_ship()
	{
		Pool_EnemyBullet pool = Pool_EnemyBullet.Instance;
		Engine.Step();
		// The bullet is fired onto the ship's transform. After 0.1 s every enemy bullet is
		// deactivated so none lingers.
		pool.FireBullet_blue(3, 0f, 0f, Ship.transform);
		Wait(0.1f);
		foreach (GameObject b in GameObject.FindGameObjectsWithTag("EnemyBullet")) b.SetActive(false);
	}

	[Fact]
	public void A_miss_takes_a_zanki_and_respawns_then_the_last_miss_is_game_over_until_fire1()
	{
		Load(2);
		Wait(3.1f);
		Shoot_ship();
		Assert.Null(Ship);
		// After the miss, zanki is 1 and the no-miss flag is cleared.
		Assert.Equal(1, Emitter.zanki);
		Assert.False(Emitter.flag_nomiss);
		Wait(1.5f);
		Assert.NotNull(Ship.GetComponent<Player>());
		// The new ship appears 1.5 s later at (0, -2).
		Assert.Equal(new Vector3(0, -2, 0), Ship.transform.position);

		// With zanki 0 the next miss is game over, and the 700 score is the one saved.
		Emitter.zanki = 0;
		Emitter.score = 700;
		Wait(3.1f);
		Shoot_ship();
		Wait(1f);
		// Game over freezes time, shows Emitter child 4, and writes the save.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Emitter.transform.GetChild(4).gameObject.activeSelf);
		Assert.Equal(new[] { 1, 0, 700 }, ReadSave());
		Wait(1f);
		// The game scene stays loaded until Fire1 loads the title and time runs again.
		Assert.Equal(2, Engine.LoadedLevel);
		Press("Fire1");
		Assert.Equal(0, Engine.LoadedLevel);
		Assert.Equal(1f, Time.timeScale);
	}
}
