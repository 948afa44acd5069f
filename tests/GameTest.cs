using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine with the start's scenes and assets, in a temporary working
/// directory for save.dat.
/// </summary>
public abstract class GameTest : IDisposable
{
	static bool registered;
	readonly string old_dir = Directory.GetCurrentDirectory(), dir = Path.Combine(Path.GetTempPath(), "shmup-" + Guid.NewGuid());
	readonly List<string> paths = new List<string>();
	protected readonly List<string> Logs = new List<string>();

	protected GameTest()
	{
		if (!registered) { GameScenes.Register(); registered = true; }
		Directory.CreateDirectory(dir);
		Directory.SetCurrentDirectory(dir);
		GameManagerGod.HISCORE = GameManagerGod.HISCORE_ASSIST = GameManagerGod.HISCORE_ORIGINAL = 0;
		GameManagerGod.STARTSTAGE = GameManagerGod.MAXSTAGE = 1;
		GameManagerGod.DEBUG = GameManagerGod.ASSIST = false;
		UnityEngine.Random.InitState(1);
		Engine.Log = Logs.Add;
		Engine.Reset();
	}

	public void Dispose()
	{
		if (Engine.ErrorCount > 0) System.Console.WriteLine(string.Join("\n", Logs));
		foreach (string p in paths) Resources.Unregister(p);
		Engine.Reset();
		Directory.SetCurrentDirectory(old_dir);
		Directory.Delete(dir, true);
	}

	protected static void Load(int scene) => Engine.Reset(scene);
	/// <summary>Holds the inputs for that many seconds, then lets go.</summary>
	protected static void Hold(float seconds, params string[] inputs) { Input.Set(inputs); Engine.Seconds(seconds); Input.Set(); }
	/// <summary>One frame pressed, one frame released.</summary>
	protected static void Press(params string[] inputs) { Input.Set(inputs); Engine.Step(); Input.Set(); Engine.Step(); }
	protected static void Wait(float seconds) => Engine.Seconds(seconds);
	/// <summary>Three volleys 0.4 s apart (1.3 s): the pool then holds as many shots as a steady attack keeps in the air.</summary>
	protected static void Volleys() { for (int i = 0; i < 3; i++) { Press("Fire1"); Wait(0.4f); } }
	/// <summary>One frame of a player's attack: the ship steers under the target and taps Fire1 every 24th frame.</summary>
	protected static void Attack(Transform target, int frame)
	{
		float dx = target.position.x - Ship.transform.position.x;
		var held = new List<string>();
		if (Math.Abs(dx) > 0.15f) held.Add(dx > 0 ? "Right" : "Left");
		if (frame % 24 == 0) held.Add("Fire1");
		Input.Set(held.ToArray());
		Engine.Step();
		Input.Set();
	}
	protected void Register(string path, UnityEngine.Object asset) { Resources.Register(path, asset); paths.Add(path); }
	protected static int Count(string sound) => Engine.Played.Count(s => s == sound);
	protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
	protected static Emitter Emitter => Find<Emitter>();
	protected static GameObject Ship => GameObject.FindWithTag("Player");

	protected static void WriteSave(int maxstage, int assist, int original)
	{
		using var w = new BinaryWriter(File.Create("save.dat"));
		w.Write(maxstage); w.Write(assist); w.Write(original);
	}
	protected static int[] ReadSave()
	{
		byte[] b = File.ReadAllBytes("save.dat");
		return Enumerable.Range(0, b.Length / 4).Select(i => BitConverter.ToInt32(b, i * 4)).ToArray();
	}
}
