/*
 * Plays the flags game by clicking the clickable part that matches the word shown on the lowered
 * flag. One test wins two rounds. The other clicks a wrong part twice and expects it to turn grey,
 * count once and cost a life.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class FlagsTests
{
	// The flag that is down and answers; the clickable part of the flag whose word sequence shows a word.
	static Flag Ready() => UnityEngine.Object.FindObjectsOfType<Flag>().FirstOrDefault(f => f.canClick);
	static GameObject Part(Flag f, bool right)
	{
		// The shown word is the first sequence in wordsSequence whose object is active.
		int shown = Array.FindIndex(f.wordsSequence, s => s.gameObject.activeSelf);
		// The wrong part is the next index modulo 3, so a shown 2 gives part 0.
		return f.clickableObjects[right ? shown : (shown + 1) % 3];
	}
	static void ClickOn(GameObject g) => Host.Click(g.transform.position.x, g.transform.position.y);

	[Fact]
	public void ClickingThePartOfEachShownWordWins()
	{
		var log = Play.Start("flags");
		for (int round = 0; round < 2; round++)
		{
			Assert.True(Play.Until(() => Ready() != null));
			ClickOn(Part(Ready(), true));
		}
		Assert.True(Play.Until(() => Host.Ended));
		Assert.Contains("GAME DONE", log);
		Assert.Equal(2, log.Count(l => l == "sound: good"));
	}

	[Fact]
	public void AWrongPartTurnsGreyStopsAnsweringAndCostsALife()
	{
		var log = Play.Start("flags");
		Assert.True(Play.Until(() => Ready() != null));
		GameObject wrong = Part(Ready(), false);
		ClickOn(wrong);
		ClickOn(wrong);
		// Greying is checked by the _2dxFX_AL_GrayScale component added to the part.
		Assert.NotNull(wrong.GetComponent<_2dxFX_AL_GrayScale>());
		Assert.Equal(1, log.Count(l => l == "sound: bad"));
		Assert.Equal(2, Play.Lives());
	}
}
