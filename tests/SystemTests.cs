/*
 * Checks the score and HUD, the boss gauge, the extend rule of addScore, the reuse of pooled
 * bullets and effects, the sound-effect and music players, and the save data written on GameOver.
 * Each test calls Load and steps the engine before it probes the scene. Digits returns the sprite
 * names of a HUD object's children in child order, and Shown counts how many of those children are
 * active.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 7, 10, 11 and 13: score and HUD, the pools, sound and the save data.</summary>
public class SystemTests : GameTest
{
	/// <summary>
	/// The ?. makes a child with no sprite give a null name instead of throwing.
	/// </summary>
	static string[] Digits(string hud) => GameObject.Find(hud).transform.Cast<Transform>().Select(t => t.GetComponent<SpriteRenderer>().sprite?.name).ToArray();
	/// <summary>
	/// This counts activeSelf, so a child still counts when one of its parents is hidden.
	/// </summary>
	static int Shown(string hud) => GameObject.Find(hud).transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);

	[Fact]
	public void Hits_score_five_the_hud_follows_the_counts_and_the_gauge_follows_the_boss()
	{
		// The hi score is seeded before Load, so the HiScoreFont sprites checked below come from a
		// known value.
		GameManagerGod.HISCORE_ORIGINAL = 90;
		Load(2);
		Engine.Step();
		// The target is 8 units wide and sits at the origin, so the ship's shots cross it and none
		// should get above y 0.5.
		var target = new GameObject("target") { tag = "Enemy" };
		target.AddComponent<BoxCollider2D>().size = new Vector2(8, 1);
		target.transform.position = new Vector3(0, 0, 0);
		Press("Fire1");
		Wait(0.5f);
		// The test expects 32 hits worth 160 points, which is five points a hit.
		Assert.Equal(160, Emitter.score);
		Assert.Equal(32, Count("hit"));
		Assert.DoesNotContain(Object.FindObjectsOfType<PlayerBullet>(), b => b.transform.position.y > 0.5f);
		Assert.Equal(new[] { "font3_27", "font3_32", "font3_36" }, Digits("ScoreFont"));
		Assert.Equal(new[] { "font3_35", "font3_36" }, Digits("HiScoreFont"));
		Assert.Equal((3, 3, 2), (Shown("CountBom"), Shown("CountLife"), Shown("CountZanki")));
		// After one step the three counters must show the changed values.
		Ship.GetComponent<Player>().bom = 1;
		Ship.GetComponent<Player>().life = 0;
		Emitter.zanki = 4;
		Engine.Step();
		Assert.Equal((1, 0, 4), (Shown("CountBom"), Shown("CountLife"), Shown("CountZanki")));
		Assert.False(GameObject.Find("ModeGUI").transform.GetChild(0).gameObject.activeSelf);
		Assert.True(GameObject.Find("ModeGUI").transform.GetChild(1).gameObject.activeSelf);

		var go = new GameObject("boss");
		new GameObject("eyes").transform.parent = go.transform;
		Boss boss = go.AddComponent<Boss>();
		boss.hp = 600;
		Transform bar = GameObject.Find("Gage").transform.GetChild(0);
		Wait(0.5f);
		// Half a second after the boss appears, the bar is expected to be part way full.
		Assert.InRange(bar.localScale.x, 0.3f, 0.7f);
		Wait(1f);
		// With 600 as the full value, 150 hp gives 150 / 600 = 0.25.
		boss.hp = 150;
		Engine.Step();
		Assert.Equal(0.25f, bar.localScale.x, 3);
	}

	[Fact]
	public void AddScore_gives_one_extend_per_crossing_of_each_1500000()
	{
		Load(2);
		Engine.Step();
		// The first call leaves the total at 1499995, so no extend is given yet.
		Emitter.addScore(1499995);
		Assert.Equal(2, Emitter.zanki);
		Emitter.addScore(5);
		Assert.Equal((3, 1), (Emitter.zanki, Count("extend")));
		// The total reaches 2999999 and then 3000000. Only the crossing of 3000000 adds a life.
		Emitter.addScore(1499999);
		Assert.Equal(3, Emitter.zanki);
		Emitter.addScore(1);
		Assert.Equal(4, Emitter.zanki);
		// This call goes from 3000000 to 6000000 and passes two multiples, yet only one life is
		// expected.
		Emitter.addScore(3000000);
		Assert.Equal(5, Emitter.zanki);
	}

	[Fact]
	public void Pools_reuse_a_hidden_instance_before_making_a_new_one()
	{
		Load(2);
		Engine.Step();
		Press("Fire1");
		Wait(0.3f);
		PlayerBullet[] first = Object.FindObjectsOfType<PlayerBullet>();
		Assert.Equal(32, first.Length);
		Wait(1f);
		Assert.Empty(Object.FindObjectsOfType<PlayerBullet>());
		Press("Fire1");
		Wait(0.3f);
		// Every bullet in the second burst must be one of the first 32 objects.
		Assert.Subset(first.ToHashSet(), Object.FindObjectsOfType<PlayerBullet>().ToHashSet());

		Pool_EnemyBullet pe = Pool_EnemyBullet.Instance;
		Pool_effect fx = Pool_effect.Instance;
		Transform at = new GameObject("muzzle").transform;
		at.position = new Vector3(3, 4, 0);
		// This makes five index values per colour, plus getBomexp and the two effect calls. Only
		// the names of objects tagged EnemyBullet are counted below.
		for (int i = 0; i < 5; i++) { pe.FireBullet_blue(i, 1, 0, at); pe.FireBullet_green(i, 1, 0, at); pe.FireBullet_orange(i, 1, 0, at); }
		pe.getBomexp(at);
		fx.Get_expsmall(at);
		fx.Get_piece(Vector3.zero);
		string[] names = GameObject.FindGameObjectsWithTag("EnemyBullet").Select(g => g.name).ToArray();
		Assert.Equal(16, names.Distinct().Count());
		Assert.Contains("orange_square(Clone)", names);
		Assert.Contains("bomexp(Clone)", names);
		GameObject blue = GameObject.Find("blue_big(Clone)"), exp = GameObject.Find("expsmall"), piece = GameObject.Find("piece0");
		// The first blue_big is still active, so firing again must add a second instance.
		pe.FireBullet_blue(0, 1, 0, at);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("EnemyBullet").Count(g => g.name == "blue_big(Clone)"));
		// After 6.1 seconds the three objects are expected to be hidden. Firing again must bring
		// the same objects back, and the piece must move to its new position.
		Wait(6.1f);
		Assert.False(blue.activeSelf);
		Assert.False(exp.activeSelf);
		Assert.False(piece.activeSelf);
		pe.FireBullet_blue(0, 1, 0, at);
		fx.Get_expsmall(at);
		fx.Get_piece(Vector3.one);
		Assert.True(blue.activeSelf);
		Assert.True(exp.activeSelf);
		Assert.True(piece.activeSelf);
		Assert.True(piece.transform.GetChild(2).gameObject.activeSelf);
		Assert.Equal(new Vector3(1, 1, 1), piece.transform.position);
	}

	[Fact]
	public void SoundPlayer_plays_and_restarts_effects_and_answers_false_for_unknown_or_missing_ones()
	{
		Load(2);
		SoundPlayer se = SoundPlayer.Instance;
		Engine.Step();
		Assert.True(se.playSE("missile"));
		// A second play of the same effect must also return true.
		Assert.True(se.playSE("missile"));
		Assert.Equal(2, Count("missile"));
		Assert.True(GameObject.Find("missile").GetComponent<AudioSource>().isPlaying);
		Assert.False(se.playSE("nothing"));
		Object clip = Resources.Load("SE/cursor12");
		// playSE("score") is expected to fail while this resource is gone. The finally block puts
		// it back even if the assert fails, so later tests still find it.
		Resources.Unregister("SE/cursor12");
		try { Assert.False(se.playSE("score")); }
		finally { Resources.Register("SE/cursor12", clip); }
		Assert.Contains("SE Not Found", Logs);
	}

	[Fact]
	public void BGMPlayer_plays_by_name_fades_over_a_time_or_stops_at_once()
	{
		Load(2);
		Engine.Step();
		BGMPlayer bgm = BGMPlayer.Instance;
		AudioSource music = GameObject.Find("BGMPlayer").GetComponent<AudioSource>();
		bgm.playBGM("stage3bgm");
		Assert.Equal(("stage3bgm", true, 1f), (music.clip.name, music.loop, music.volume));
		// The fade runs from volume 1 over 2 seconds, so one second in the volume is about 0.5.
		bgm.stopBGM(2f);
		Wait(1f);
		Assert.InRange(music.volume, 0.45f, 0.55f);
		// An unknown name only logs a message. It keeps the current clip and does not stop the
		// fade.
		bgm.playBGM("nothing");
		Assert.Contains("BGM Not Found", Logs);
		Assert.Equal("stage3bgm", music.clip.name);
		Wait(1.1f);
		Assert.False(music.isPlaying);
		bgm.playBGM("bossbgm");
		bgm.stopBGM(2f);
		Wait(0.5f);
		// A play during a fade must restore full volume and keep the music going.
		bgm.playBGM("bossbgm");
		Wait(2f);
		Assert.Equal(1f, music.volume);
		Assert.True(music.isPlaying);
		Assert.Equal(2, Count("bossbgm"));
		// With no argument, the music stops at once.
		bgm.stopBGM();
		Assert.False(music.isPlaying);
	}

	[Fact]
	public void Save_data_keeps_unbeaten_hi_scores_and_is_read_back_by_the_title_and_SaveDataLoad()
	{
		// The save holds three values in the order checked at the end: MAXSTAGE, HISCORE_ASSIST
		// and HISCORE_ORIGINAL.
		WriteSave(2, 500, 900);
		Load(0);
		Load(2);
		Engine.Step();
		Assert.Equal(900, GameManagerGod.HISCORE);
		Emitter.score = 1000;
		// 1000 beats the stored 900, so it replaces the third value. The later 100 must leave the
		// save unchanged.
		Emitter.GameOver();
		Assert.Equal(new[] { 2, 500, 1000 }, ReadSave());
		Load(2);
		Engine.Step();
		Emitter.score = 100;
		Emitter.GameOver();
		Assert.Equal(new[] { 2, 500, 1000 }, ReadSave());
		GameManagerGod.MAXSTAGE = 0;
		// Load(0) must restore MAXSTAGE from the save after it was cleared.
		Load(0);
		Assert.Equal((2, 500, 1000), (GameManagerGod.MAXSTAGE, GameManagerGod.HISCORE_ASSIST, GameManagerGod.HISCORE_ORIGINAL));
		(GameManagerGod.MAXSTAGE, GameManagerGod.HISCORE_ASSIST) = (0, 0);
		new GameObject("load").AddComponent<SaveDataLoad>();
		Engine.Step();
		Assert.Equal((2, 500, 1000), (GameManagerGod.MAXSTAGE, GameManagerGod.HISCORE_ASSIST, GameManagerGod.HISCORE));
	}
}
