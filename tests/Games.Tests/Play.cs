// Test helpers: start a game's scene from examples/Play with a seed and keep what it logs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	public static List<string> Start(string game, int seed = 1)
	{
		var log = new List<string>();
		// Each Start sends output to a new list, so every test reads only its own log.
		Driver.Output = log.Add;
		// A fixed seed makes a game deal the same rounds on every run.
		UnityEngine.Random.InitState(seed);
		Assert.True(Host.Start(game));
		return log;
	}

	// The life icons still shown by the scene's LifeHUD.
	public static int Lives() => Host.Find("lives").Cast<Transform>().Count(t => t.gameObject.activeSelf);

	// Lets the game run until the condition holds (false after the time is up).
	public static bool Until(Func<bool> condition, float seconds = 30)
	{
		// Checks every 0.1 s, and once more after the time is up.
		for (float t = 0; t < seconds && !condition(); t += 0.1f) Host.Wait(0.1f);
		return condition();
	}
}
