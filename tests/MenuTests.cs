/*
 * Drives the title (scene 0) and the select screen (scene 1) with simulated presses. It checks the
 * statics, sounds, sprites and loaded level. Value and Arrow read a row's value sprite and whether
 * its cursor arrow is lit, by fixed child indices under SelectGUI. Each test sets the save or
 * MAXSTAGE before Load.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 and 2: the title and the select screen.</summary>
public class MenuTests : GameTest
{
	[Fact]
	public void Title_reads_the_save_blinks_and_loads_the_select_screen_once()
	{
		// The three ints become MAXSTAGE, HISCORE_ASSIST and HISCORE_ORIGINAL, checked after Load.
		WriteSave(3, 111, 222);
		Load(0);
		Assert.Equal((3, 111, 222), (GameManagerGod.MAXSTAGE, GameManagerGod.HISCORE_ASSIST, GameManagerGod.HISCORE_ORIGINAL));
		var prompt = GameObject.Find("TitleText").transform.GetChild(0).GetComponent<SpriteRenderer>();
		// The prompt is off at 0.3 s and back on by 0.5 s.
		Wait(0.3f);
		Assert.False(prompt.enabled);
		Wait(0.2f);
		Assert.True(prompt.enabled);

		Press("Fire1");
		// A second press plays no second title sound. The select scene loads between 0.5 s and 0.8
		// s after the presses.
		Press("Fire1");
		Assert.Equal(1, Count("title"));
		Wait(0.5f);
		Assert.Equal(0, Engine.LoadedLevel);
		Wait(0.3f);
		Assert.Equal(1, Engine.LoadedLevel);
	}

	[Fact]
	public void Title_return_toggles_full_screen_and_escape_quits()
	{
		Load(0);
		bool full = Screen.fullScreen;
		Press("Return");
		Assert.NotEqual(full, Screen.fullScreen);
		Press("Return");
		Assert.Equal(full, Screen.fullScreen);
		Press("Escape");
		Assert.True(Engine.QuitRequested);
	}

	static Sprite Value(int row) => GameObject.Find("SelectGUI").transform.GetChild(row).GetChild(2).GetComponent<SpriteRenderer>().sprite;
	static bool Arrow(int row) => GameObject.Find("SelectGUI").transform.GetChild(row).GetChild(1).GetChild(0).GetComponent<SpriteRenderer>().enabled;

	[Fact]
	public void Select_walks_the_rows_sets_stage_and_mode_and_launches_from_the_start_row()
	{
		GameManagerGod.MAXSTAGE = 3;
		Load(1);
		Engine.Step();
		Assert.Contains("selectbgm", Engine.Played);
		Press("Right");
		// Right moves stage 1 to 2, shown by sprite stage_1, since the sprite numbers start at 0.
		Assert.Equal((2, "stage_1"), (GameManagerGod.STARTSTAGE, Value(0).name));
		Press("Down");
		Assert.True(Arrow(1));
		Press("Left");
		Assert.True(GameManagerGod.ASSIST);
		Assert.Equal("mode_1", Value(1).name);
		Press("Down");
		// Right, Down, Left and Down make four cursor sounds.
		Assert.Equal(4, Count("cursor"));
		Press("Fire1");
		Assert.Contains("decide", Engine.Played);
		Assert.Equal(-5f, GameObject.Find("SelectGUI").GetComponent<Rigidbody2D>().velocity.x);
		Wait(3.6f);
		Assert.True(GameObject.Find("SelectBack").transform.position.y <= -54.5f);
		GameObject launched = GameObject.Find("ship");
		Assert.Null(launched.transform.parent);
		Assert.Equal(50f, launched.GetComponent<Rigidbody2D>().velocity.y);
		Assert.Contains("launch", Engine.Played);
		Wait(1f);
		Assert.Equal(2, Engine.LoadedLevel);
	}

	[Fact]
	public void Select_rows_and_stages_wrap_at_both_ends_and_fire_counts_only_on_the_start_row()
	{
		GameManagerGod.MAXSTAGE = 3;
		Load(1);
		Press("Left");
		// With MAXSTAGE 3, Left from stage 1 wraps to 3, and Right from 3 wraps back to 1.
		Assert.Equal((3, "stage_2"), (GameManagerGod.STARTSTAGE, Value(0).name));
		Press("Right");
		Assert.Equal((1, "stage_0"), (GameManagerGod.STARTSTAGE, Value(0).name));
		Press("Fire1");
		Press("Up");
		// Up from the first row wraps to the third, and Down wraps back.
		Assert.True(Arrow(2));
		Press("Down");
		Assert.True(Arrow(0));
		Press("Up"); Press("Up");
		Press("Fire1");
		Assert.True(Arrow(1));
		// Fire on the second row does not decide, and SelectGUI stays still.
		Assert.DoesNotContain("decide", Engine.Played);
		Assert.Equal(Vector2.zero, GameObject.Find("SelectGUI").GetComponent<Rigidbody2D>().velocity);
	}
}
