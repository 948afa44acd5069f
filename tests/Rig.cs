using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds enemy and boss prefabs as level content would: the script on a body (tag Enemy, its
/// layer, sprite, rigidbody, collider, animator) with a tree of children for the script to index,
/// and the prefabs its fields name.
/// </summary>
public static class Rig
{
	public static void Body(GameObject g, string layer)
	{
		g.tag = "Enemy";
		g.layer = GameScenes.Layer(layer);
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<Rigidbody2D>().gravityScale = 0;
		g.AddComponent<BoxCollider2D>();
		g.AddComponent<Animator>();
	}

	/// <summary>A plain part (charge, beam, laser, mine, wreckage): a sprite with one child, gone after 3 s.</summary>
	public static GameObject Part(string name) => Engine.Prefab(name, g =>
	{
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<Rigidbody2D>();
		g.AddComponent<SelfDestroy_time>().waittime = 3f;
		Node(g, "piece");
	});

	static GameObject Node(GameObject parent, string name)
	{
		var g = new GameObject(name);
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<Animator>();
		g.transform.parent = parent.transform;
		return g;
	}

	/// <summary>n children, each with four children that have one child of their own.</summary>
	public static void Tree(GameObject g, int n)
	{
		for (int i = 0; i < n; i++)
		{
			GameObject c = Node(g, "c" + i);
			for (int j = 0; j < 4; j++) Node(Node(c, "c" + i + j), "m").transform.parent.localPosition = new Vector3(0.5f * j - 0.75f, 0, 0);
		}
	}

	public static GameObject Enemy(Type type, string layer, int children = 14, Action<GameObject> extra = null) => Engine.Prefab(type.Name, g =>
	{
		Body(g, layer);
		Tree(g, children);
		extra?.Invoke(g);
		Fill(g.AddComponent(type));
	});

	/// <summary>The inspector values: index 2 (the enemy data's first row), targets, directions, speeds and prefabs.</summary>
	public static void Fill(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			string n = f.Name.ToLower();
			if (f.Name == "index") f.SetValue(c, 2);
			else if (f.FieldType == typeof(Vector3) && n == "target") f.SetValue(c, new Vector3(1, 2, 0));
			else if (f.FieldType == typeof(Vector3) && n == "dir") f.SetValue(c, new Vector3(0, -1, 0));
			else if (f.FieldType == typeof(Vector2) && n == "dir") f.SetValue(c, new Vector2(0, -1));
			else if (f.FieldType == typeof(float) && (n == "speed" || n == "waittime")) f.SetValue(c, 3f);
			else if (f.FieldType == typeof(GameObject)) f.SetValue(c, Prefab(n));
			else if (f.FieldType == typeof(GameObject[])) f.SetValue(c, new[] { Prefab(n + "0"), Prefab(n + "1") });
		}
	}

	static GameObject Prefab(string name)
	{
		if (name == "item") return (GameObject)Resources.Load("Item/bom");
		if (name == "middlemissile") return Enemy(typeof(Middlemissile), "Middle", 3);
		if (name.Contains("missile")) return Enemy(typeof(EnemyMissile), "Small", 0);
		if (name == "bom" || name == "child") return Engine.Prefab(name, g =>
		{
			g.AddComponent<SpriteRenderer>();
			g.AddComponent<Rigidbody2D>();
			g.AddComponent(name == "bom" ? typeof(Stage1bossBom) : typeof(Fortreschld));
			if (name == "child") { Body(g, "Small"); g.GetComponent<Fortreschld>().hp = 1; }
		});
		return Part(name);
	}

	public static Entity_EnemyData Data()
	{
		var d = new Entity_EnemyData();
		d.param.Add(new Entity_EnemyData.Param { name = "first", hp = 1, point = 300 });
		return d;
	}

	/// <summary>A wave holding the enemy at (x, y).</summary>
	public static GameObject Wave(GameObject enemy, float x, float y, float waittime = 100) => Engine.Prefab("wave", g =>
	{
		g.AddComponent<Wave>().waittime = waittime;
		enemy.transform.parent = g.transform;
		enemy.transform.localPosition = new Vector3(x, y, 0);
	});
}
