/*
 * Tests for the "snowman" game. A board carrying a word slides to y = 2, its sound is logged under
 * the shown child's name, and the player clicks the snowman for its syllable count. Three right
 * answers win. A wrong one greys that snowman, costs a life, and leaves the word replayable
 * through "relisten".
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SnowmanTests
{
	// The board once it stands on screen; its first two words have one syllable, the last two two.
	static ObjectBoardController Board() => Object.FindObjectsOfType<ObjectBoardController>().FirstOrDefault(b => Mathf.Abs(b.transform.position.y - 2) < 0.01f);
	/// <summary>
	/// Parses as (index &lt; 2) == right. Index 3 asked for the right snowman gives false == true,
	/// which is "2syllables", while index 0 asked for the wrong one gives "2syllables" too.
	/// </summary>
	static string Snowman(ObjectBoardController b, bool right) => b.CurrentChildIndex < 2 == right ? "1syllable" : "2syllables";

	[Fact]
	public void ClickingTheSnowmanOfTheWordsSyllablesThreeTimesWins()
	{
		var log = Play.Start("snowman");
		ObjectBoardController last = null;
		for (int i = 0; i < 3; i++)
		{
			// Each round waits for a different board than the one just answered, so an old board
			// still at y = 2 is not clicked twice.
			Assert.True(Play.Until(() => Board() != null && Board() != last));
			Assert.Contains("sound: " + Board().CurrentChild.name, log);
			Host.Click(Snowman(last = Board(), true));
		}
		Assert.True(Play.Until(() => Host.Ended));
		Assert.Contains("END GAME GOOD!", log);
		Assert.Contains("GAME RESULT: won", log);
	}

	[Fact]
	public void AWrongSnowmanTurnsGreyAndCostsALifeAndTheWordCanBeHeardAgain()
	{
		var log = Play.Start("snowman");
		Assert.True(Play.Until(() => Board() != null));
		string word = "sound: " + Board().CurrentChild.name;
		Host.Click(Snowman(Board(), false));
		Host.Wait(1);
		Assert.Contains("sound: bad", log);
		Assert.NotNull(Host.Find(Snowman(Board(), false)).GetComponent<_2dxFX_GrayScale>());
		Assert.Equal(2, Play.Lives());
		Host.Click("relisten");
		// Clicking "relisten" logs the word's sound a second time.
		Assert.Equal(2, log.Count(l => l == word));
	}
}
