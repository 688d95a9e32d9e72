/*
 * Tests for the "ozn" game that find the saucers by the CurrentChildIndex they show and click them
 * at their world positions. One test clears the five-of-a-kind group in each of two rounds and
 * expects a win with two good sounds. The other clicks an odd saucer and checks the grey effect,
 * the bad sound, the lives left and its turn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OznTests
{
	// The saucers shown once grown in, those of the kind shown five times, and the others.
	static Ozn[] Kind(bool five)
	{
		Ozn[] all = Object.FindObjectsOfType<Ozn>();
		// Yields nothing until exactly eight saucers stand at full x scale, so Play.Until keeps
		// waiting. The test parses as (count == 5) == five: with five saucers on index 2 and three
		// on others, Kind(true) gives the five and Kind(false) the three.
		return all.Length != 8 || all.Any(o => o.transform.localScale.x < 1) ? new Ozn[0] : all.Where(o => all.Count(x => x.CurrentChildIndex == o.CurrentChildIndex) == 5 == five).ToArray();
	}
	static void ClickOn(Ozn o) => Host.Click(o.transform.position.x, o.transform.position.y);

	[Fact]
	public void PickingTheFiveSaucersOfOneKindInEachRoundWins()
	{
		var log = Play.Start("ozn");
		for (int round = 0; round < 2; round++)
		{
			Assert.True(Play.Until(() => Kind(true).Length == 5));
			foreach (Ozn o in Kind(true)) ClickOn(o);
			// Five saucers are still in the scene after the five clicks.
			Assert.Equal(5, Object.FindObjectsOfType<Ozn>().Length);
		}
		Assert.True(Play.Until(() => Host.Ended));
		Assert.Contains("END GAME GOOD!", log);
		Assert.Equal(2, log.Count(l => l == "sound: good"));
	}

	[Fact]
	public void ASaucerOfAnotherKindTurnsGreyAndCostsALife()
	{
		var log = Play.Start("ozn");
		Assert.True(Play.Until(() => Kind(false).Length == 3));
		Ozn other = Kind(false)[0];
		ClickOn(other);
		Assert.NotNull(other.CurrentChild.GetComponent<_2dxFX_GrayScale>());
		Assert.Equal("sound: bad", log.Last());
		Assert.Equal(2, Play.Lives());
		Host.Wait(0.1f);
		// A tenth of a second later the clicked saucer has turned away from z = 0.
		Assert.NotEqual(0, other.transform.eulerAngles.z);
	}
}
