using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Boots the title scene and plays from standard input, one line a step: "&lt;frames&gt; [inputs]",
/// the inputs held for that many frames. After each line it prints one status line.
/// </summary>
public static class Program
{
	public static void Main()
	{
		GameScenes.Register();
		Engine.Reset(0);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || !int.TryParse(words[0], out int frames)) continue;
			Input.Set(words.Skip(1).ToArray());
			Engine.Step(frames);
			Input.Set();
			Console.WriteLine(Status());
		}
	}

	/// <summary>Time, scene, what sounded since the last line and, in the game, the run's figures.</summary>
	static string Status()
	{
		string sounds = string.Join(", ", Engine.Played.GroupBy(s => s).Select(g => g.Count() > 1 ? $"{g.Key} x{g.Count()}" : g.Key));
		Engine.Played.Clear();
		string s = $"[t={Time.time:F2} scene={Engine.LoadedLevel}] sounds: {(sounds == "" ? "-" : sounds)}";
		Emitter em = UnityEngine.Object.FindObjectOfType<Emitter>();
		if (em == null) return s;
		Player p = UnityEngine.Object.FindObjectOfType<Player>();
		PlayerAssist a = UnityEngine.Object.FindObjectOfType<PlayerAssist>();
		GameObject ship = GameObject.FindWithTag("Player");
		string figures = p != null ? $"life={p.life} bombs={p.bom}" : a != null ? $"life={a.life} bombs={a.bom}" : "life=- bombs=-";
		string pos = ship != null ? ship.transform.position.ToString() : "-";
		return s + $" | score={em.score} hiscore={GameManagerGod.HISCORE} zanki={em.zanki} {figures} ship={pos}";
	}
}
