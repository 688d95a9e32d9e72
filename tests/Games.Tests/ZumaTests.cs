/*
 * Tests for the "zuma" game that pick objects from the controller's spawnedZumaObjects list by
 * whether a path neighbour shows the same CurrentChildIndex. Clicking such a pair three times
 * fills the tree and wins, with one good sound per pair. Clicking an object with no matching
 * neighbour destroys it, plays the bad sound and leaves two lives.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ZumaTests
{
	// A clickable object on the path (not the newest) whose neighbour on the path is (pair) or is not (!pair) of its kind.
	static ZumaObject Pick(bool pair)
	{
		List<ZumaObject> list = ZumaGameController.instance.spawnedZumaObjects;
		bool Kin(int i, int j) => j >= 0 && list[j] != null && list[j].CurrentChildIndex == list[i].CurrentChildIndex;
		// The earlier neighbour is preferred: if both sides match i, Mate(i) gives i - 1.
		int Mate(int i) => Kin(i, i - 1) ? i - 1 : Kin(i, i + 1) ? i + 1 : -1;
		// The loop stops before the last entry, so the newest object is never picked and i + 1
		// stays in range. It needs at least three entries.
		for (int i = 0; list.Count > 2 && i < list.Count - 1; i++)
			if (list[i] != null && list[i].canClick && (pair ? Mate(i) >= 0 && list[Mate(i)].canClick : Mate(i) < 0)) return list[i];
		return null;
	}
	static void ClickOn(ZumaObject o) => Host.Click(o.transform.position.x, o.transform.position.y);

	[Fact]
	public void ClickingThreePairsFillsTheTreeAndWins()
	{
		var log = Play.Start("zuma");
		for (int i = 1; i <= 3; i++)
		{
			Assert.True(Play.Until(() => Pick(true) != null));
			ClickOn(Pick(true));
			// The next pair is sought only once this pair's good sound has been logged, so the
			// i-th round waits for i good sounds.
			Assert.True(Play.Until(() => log.Count(l => l == "sound: good") == i));
		}
		Assert.True(Play.Until(() => Host.Ended));
		Assert.Contains("END GAME GOOD!", log);
		Assert.Contains("GAME RESULT: won", log);
	}

	[Fact]
	public void AnObjectWithoutAPairCostsALife()
	{
		var log = Play.Start("zuma");
		Assert.True(Play.Until(() => Pick(false) != null));
		ZumaObject o = Pick(false);
		ClickOn(o);
		Host.Wait(0.1f);
		Assert.True(o == null);
		Assert.Contains("sound: bad", log);
		Assert.Equal(2, Play.Lives());
	}
}
