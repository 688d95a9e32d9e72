// The host's part: builds one game's scene in code, loads it and plays it from commands on standard input:
//   look                 each active object with a sprite or a collider: its path and world x y
//   click <name>         press and release the mouse over the first active object of that name
//   click <x> <y>        press and release the mouse at a world point
//   wait <seconds>       let the game run
using System;
using Object = UnityEngine.Object;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
	public static bool Ended { get; private set; }

	/// <summary>
	/// The game name becomes a Scenes method name by capitalising its first letter, so "ozn" calls
	/// Scenes.Ozn. An empty name would throw on game[0]; Main checks the name against the list
	/// first. The scene is built between NewScene and Load so that Load sees every object.
	/// </summary>
	public static bool Start(string game)
	{
		var scene = typeof(Scenes).GetMethod(char.ToUpper(game[0]) + game.Substring(1));
		if (scene == null) return false;
		Driver.NewScene();
		Ended = false;
		scene.Invoke(null, null);
		Driver.Load();
		return true;
	}

	public static void Wait(float seconds)
	{
		// The number of frames is seconds over deltaTime, rounded: 1 s at a deltaTime of 0.02
		// gives 50 steps. The loop stops early once the game has ended.
		for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0 && !Ended; i--)
		{
			Driver.Step();
			CheckEnd();
		}
	}

	public static void Click(float x, float y)
	{
		Driver.Click(Camera.main.WorldToScreenPoint(new Vector3(x, y)));
		CheckEnd();
	}

	public static bool Click(string name)
	{
		Transform t = Find(name);
		if (t != null) Click(t.position.x, t.position.y);
		return t != null;
	}

	/// <summary>
	/// FindObjectsOfType skips inactive objects, so only an active object of that name is found.
	/// </summary>
	public static Transform Find(string name) => Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name);

	public static void Look()
	{
		foreach (Transform t in Object.FindObjectsOfType<Transform>())
			if (t.GetComponent<SpriteRenderer>() != null || t.GetComponent<Collider2D>() != null)
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1:F2} {2:F2}", Path(t), t.position.x, t.position.y));
	}

	static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

	public static void End(string result)
	{
		// The result is printed only once; later calls do nothing.
		if (Ended) return;
		Ended = true;
		Console.WriteLine("game over: " + result);
	}

	static void CheckEnd()
	{
		if (Object.FindObjectsOfType<Scripts.Interface.MainGameScript>().Any(g => g.gameIsDead)) End("the game ended");
	}

	public static int Main(string[] args)
	{
		// Only static methods that Scenes itself declares count as games, under their lower-case
		// names.
		string[] games = typeof(Scenes).GetMethods().Where(m => m.IsStatic && m.DeclaringType == typeof(Scenes)).Select(m => m.Name.ToLower()).ToArray();
		if (args.Length == 0 || !games.Contains(args[0]) || !Start(args[0]))
		{
			Console.WriteLine("usage: Play <game>; games: " + string.Join(", ", games));
			return 1;
		}
		// Reading stops when the game ends or standard input closes.
		for (string line; !Ended && (line = Console.ReadLine()) != null;)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// F is called only after Numbers() has accepted every word, so Parse does not throw.
			float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
			bool Numbers() => w.Skip(1).All(n => float.TryParse(n, NumberStyles.Float, CultureInfo.InvariantCulture, out _));
			if (w.Length == 0) continue;
			else if (w[0] == "look") Look();
			else if (w[0] == "wait" && w.Length == 2 && Numbers()) Wait(F(1));
			else if (w[0] == "click" && w.Length == 3 && Numbers()) Click(F(1), F(2));
			else if (w[0] == "click" && w.Length == 2) { if (!Click(w[1])) Console.WriteLine("no active object named " + w[1]); }
			else Console.WriteLine("commands: look | click <name> | click <x> <y> | wait <seconds>");
		}
		return 0;
	}
}
