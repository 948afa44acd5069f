/*
 * Exercises the normal and assist ship scripts with simulated input. It covers movement and
 * bounds, the volleys, the bomb chord and its laser, hits by bodies and bullets, and the bomb
 * item. Shots filters player bullets by layer. Hit places a collider in a given layer on the ship
 * for two steps. Enemy_bullet fires a green pool bullet at a transform, the ship's by default.
 * Tests set bom and life directly to reach edge cases.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 4 and 5: the normal and the assist ship.</summary>
public class ShipTests : GameTest
{
	static PlayerBullet[] Shots(string layer) =>
		Object.FindObjectsOfType<PlayerBullet>().Where(b => LayerMask.LayerToName(b.gameObject.layer) == layer).ToArray();

	static void Hit(string layer)
	{
		// The collider lives two steps in the given layer, then is destroyed.
		var g = new GameObject("hit") { layer = GameScenes.Layer(layer) };
		g.AddComponent<CircleCollider2D>();
		g.transform.position = Ship.transform.position;
		Engine.Step(2);
		Object.Destroy(g);
		Engine.Step();
	}

	static void Enemy_bullet(Transform at = null)
	{
		Pool_EnemyBullet pool = Pool_EnemyBullet.Instance;
		Engine.Step();
		pool.FireBullet_green(0, 0f, 0f, at ?? Ship.transform);
	}

	[Fact]
	public void Normal_ship_moves_fires_its_volleys_from_the_pool_and_spends_a_bomb_on_the_laser()
	{
		Load(2);
		Engine.Step();
		Hold(0.1f, "Up", "Right");
		Vector3 moved = Ship.transform.position - new Vector3(0, -2, 0);
		// A 0.1 s diagonal moves about 0.6, with equal x and y.
		Assert.InRange(moved.magnitude, 0.55f, 0.65f);
		Assert.Equal(moved.x, moved.y, 3);
		Hold(2f, "Left", "Down");
		// Holding for 2 s stops the ship at its bound, (-4, -5).
		Assert.Equal(new Vector3(-4, -5, 0), Ship.transform.position);

		Press("Fire1");
		Assert.True(Ship.transform.GetChild(5).GetChild(0).gameObject.activeSelf);
		Wait(0.3f);
		// One press gives 8 shot sounds and 32 upward shots within 0.3 s.
		Assert.Equal(8, Count("shot"));
		Assert.Equal(32, Shots("PlayerBullet").Length);
		Assert.All(Shots("PlayerBullet"), s => Assert.True(s.GetComponent<Rigidbody2D>().velocity.y > 10));
		Assert.False(Ship.transform.GetChild(5).GetChild(0).gameObject.activeSelf);
		Press("Fire3");
		Wait(0.3f);
		Assert.Equal(40, Shots("PlayerBullet").Count(s => s.GetComponent<Rigidbody2D>().velocity.y < -10));
		Press("Fire2");
		Wait(0.3f);
		Assert.Equal(48, Shots("PlayerBullet").Count(s => s.name.StartsWith("sideshot")));

		Wait(3f);
		// A 0.15 s chord of Fire1 and Fire2 spends one bomb (3 to 2) and halves time. It also
		// clears enemy bullets, including one fired at the Emitter.
		Hold(0.15f, "Fire1", "Fire2");
		Player p = Ship.GetComponent<Player>();
		Assert.Equal(2, p.bom);
		Assert.Equal(0.5f, Time.timeScale);
		Enemy_bullet(Emitter.transform);
		Engine.Step();
		Assert.Empty(GameObject.FindGameObjectsWithTag("EnemyBullet"));
		Wait(1.1f);
		Assert.Equal(1f, Time.timeScale);
		Assert.NotEmpty(Shots("PlayerLaser"));
		Wait(2.2f);
		// The laser then runs without spending another bomb.
		Assert.Equal(2, p.bom);
		Assert.NotNull(Ship);
	}

	[Fact]
	public void The_bomb_chord_needs_over_a_tenth_of_a_second_and_a_bomb()
	{
		Load(2);
		Engine.Step();
		Player p = Ship.GetComponent<Player>();
		// A 0.05 s chord spends nothing, and with no bombs a 0.3 s chord fires no laser.
		Hold(0.05f, "Fire2", "Fire3");
		Assert.Equal(3, p.bom);
		p.bom = 0;
		Hold(0.3f, "Fire3", "Fire1");
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Shots("PlayerLaser"));
	}

	[Fact]
	public void A_body_hit_costs_a_life_with_a_shield_before_the_ship_and_bullets_destroy_it_at_once()
	{
		Load(2);
		Wait(3.1f);
		Player p = Ship.GetComponent<Player>();
		Hit("Middle");
		// A Middle body hit takes one life (3 to 2), shows shield child 8 and turns the collider
		// off.
		Assert.Equal(2, p.life);
		Assert.True(Ship.transform.GetChild(8).gameObject.activeSelf);
		Assert.False(Ship.GetComponent<CircleCollider2D>().enabled);
		Wait(3.1f);
		// With life 0, a Big hit destroys the ship even during a bomb chord, and time returns to
		// 1.
		p.life = 0;
		Hold(0.15f, "Fire1", "Fire2");
		Hit("Big");
		Assert.Null(Ship);
		Assert.Equal(1, Emitter.zanki);
		Assert.Equal(1f, Time.timeScale);

		Wait(4.7f);
		// A respawned ship dies to one bullet at once.
		Enemy_bullet();
		Wait(0.1f);
		Assert.Null(Ship);
	}

	[Fact]
	public void A_bomb_item_adds_a_bomb_up_to_five_then_scores_5000()
	{
		Load(2);
		Wait(3.1f);
		Player p = Ship.GetComponent<Player>();
		// At 4 bombs the item adds one with no score. At 5, a second item scores 5000 instead.
		p.bom = 4;
		var item = (GameObject)Resources.Load("Item/bom");
		Object.Instantiate(item, Ship.transform.position, Quaternion.identity);
		Engine.Step(2);
		Assert.Equal((5, 0), (p.bom, Emitter.score));
		Assert.Equal(1, Count("bom"));
		Assert.NotNull(GameObject.Find("bom_effect(Clone)"));
		Assert.Null(GameObject.Find("bom(Clone)"));
		Wait(3.1f);
		Object.Instantiate(item, Ship.transform.position, Quaternion.identity);
		Engine.Step(2);
		Assert.Equal((5, 5000), (p.bom, Emitter.score));
	}

	[Fact]
	public void Assist_ship_keeps_firing_while_held_and_a_hit_spends_every_bomb_on_a_rescue_laser()
	{
		GameManagerGod.ASSIST = true;
		Load(2);
		Engine.Step();
		Hold(1f, "Fire1");
		// Holding Fire1 for 1 s fires 40 to 56 shots.
		Assert.InRange(Count("shot"), 40, 56);

		Wait(3f);
		PlayerAssist p = Ship.GetComponent<PlayerAssist>();
		Enemy_bullet();
		Engine.Step(2);
		// A bullet spends every bomb and no life, then slows time and shows the shield.
		Assert.Equal((0, 3), (p.bom, p.life));
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(Ship.transform.GetChild(8).gameObject.activeSelf);
		Wait(3.5f);
		Assert.NotNull(Ship);

		// With life 0, a spare bomb still saves the ship from a hit. During a chord it does not.
		p.life = 0;
		p.bom = 1;
		Hit("Small");
		Assert.Equal((0, 0), (p.bom, p.life));
		Assert.NotNull(Ship);
		Wait(3.5f);
		p.bom = 1;
		Hold(0.15f, "Fire1", "Fire2");
		Hit("Small");
		Assert.Null(Ship);
		Assert.Equal(1f, Time.timeScale);
		Wait(4.7f);
		// With no bombs, a bullet destroys the respawned assist ship.
		Ship.GetComponent<PlayerAssist>().bom = 0;
		Enemy_bullet();
		Engine.Step(2);
		Assert.Null(Ship);
	}
}
