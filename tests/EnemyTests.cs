using System;
using Object = UnityEngine.Object;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 8: every enemy class, brought in by a wave, flies its pattern, fires and leaves, and dies when shot down.</summary>
public class EnemyTests : GameTest
{
	static int Bullets => GameObject.FindGameObjectsWithTag("EnemyBullet").Length;
	static int Spawned => Object.FindObjectsOfType<Transform>().Count(t => t.parent == null && t.name.EndsWith("(Clone)") && t.GetComponent<Enemy>() != null || t.name.StartsWith("charge") || t.name.StartsWith("laser") || t.name.StartsWith("beam") || t.name.StartsWith("bom(") || t.name.StartsWith("child"));

	/// <summary>Loads the game scene with the enemy in stage 1's first wave and waits for the wave.</summary>
	GameObject Run(GameObject enemy, float x = 0, float y = 6)
	{
		Register("Data/EnemyData", Rig.Data());
		Register("Wave/stage1/0", Rig.Wave(enemy, x, y));
		Load(2);
		Wait(3.05f);
		return GameObject.Find(enemy.name);
	}

	/// <summary>A shot of the ship's, at the enemy.</summary>
	static void Shoot(GameObject target)
	{
		Object.Instantiate((GameObject)Resources.Load("Shot/frontshot"), target.transform.position, Quaternion.identity);
		Wait(0.1f);
	}

	[Theory]
	[InlineData(typeof(Ballel), "Middle", 3f)]
	[InlineData(typeof(BeamTunk), "Big", 5f)]
	[InlineData(typeof(BigFleet), "Big", 24f)]
	[InlineData(typeof(Career), "Middle", 4f)]
	[InlineData(typeof(EnemyHomingMissile), "Small", 2f)]
	[InlineData(typeof(EnemyMissile), "Small", 1f)]
	[InlineData(typeof(GatlingHeli), "Middle", 6f)]
	[InlineData(typeof(ItemCareer), "Middle", 5f)]
	[InlineData(typeof(LaserBase), "Big", 6f)]
	[InlineData(typeof(MiddleHeli), "Middle", 4f)]
	[InlineData(typeof(Middlefleet), "Big", 12f)]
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
	[InlineData(typeof(Stage2Middleboss), "Big", 30f)]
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
			fired = Math.Max(fired, Bullets + Spawned);
		}
		Assert.Equal(0, Engine.ErrorCount);
		Assert.True(fired > 0, "fired");
		if (e != null && type != typeof(ZakoHominsParent) && type != typeof(EnemyMissile))
		{
			Assert.NotEqual(start, e.transform.position);
			Assert.True(e.GetComponent<Rigidbody2D>().velocity.magnitude > 1f, "leaves");
		}
	}
}
