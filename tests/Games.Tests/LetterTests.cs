/*
 * Plays the letter game by sending each spoken word to "C" when it contains a c and to "trash"
 * otherwise. One test wins three words after a relisten. The other clicks the wrong target twice
 * and expects one lost life.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LetterTests
{
	static readonly string[] words = { "cat", "cake", "dog", "sun" };
	/// <summary>
	/// Substring(7) drops the "sound: " prefix.
	/// </summary>
	static string Spoken(System.Collections.Generic.List<string> log) => log.Last(l => words.Any(w => l == "sound: " + w)).Substring(7);
	static int Spoke(System.Collections.Generic.List<string> log) => log.Count(l => words.Any(w => l == "sound: " + w));

	[Fact]
	public void PuttingEachWordWhereItsCBelongsWins()
	{
		var log = Play.Start("letter");
		Host.Wait(1.5f);
		Host.Click("relisten");
		Assert.Equal(2, Spoke(log));
		for (int i = 0; i < 3; i++)
		{
			int spoken = Spoke(log);
			// "cat" and "cake" go to C, "dog" and "sun" to trash.
			Host.Click(Spoken(log).Contains('c') ? "C" : "trash");
			// A round is over when a new word is spoken or the game ends.
			Assert.True(Play.Until(() => Spoke(log) > spoken || Host.Ended, 5));
			Host.Wait(1);
		}
		Assert.True(Host.Ended);
		Assert.Contains("END GAME GOOD!", log);
		Assert.Contains("GAME RESULT: won", log);
	}

	[Fact]
	public void TheWrongTargetCostsOneLife()
	{
		var log = Play.Start("letter");
		Host.Wait(1.5f);
		string wrong = Spoken(log).Contains('c') ? "trash" : "C";
		Host.Click(wrong);
		Host.Click(wrong);
		Assert.Equal(1, log.Count(l => l == "sound: bad"));
		Assert.Equal(2, Play.Lives());
	}
}
