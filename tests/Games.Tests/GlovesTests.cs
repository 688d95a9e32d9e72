/*
 * Plays the gloves game by clicking the glove whose kind appears only once among those standing.
 * One test wins the rounds of 3 and 5 gloves. The other spends every life on paired gloves.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GlovesTests
{
	// The gloves that stand in their places and can be clicked; the one whose kind is there once has no pair.
	static Glove[] Standing() => Object.FindObjectsOfType<Glove>().Where(g => Mathf.Abs(g.transform.position.y + 1) < 0.01f).ToArray();
	static Glove[] Kind(bool paired, int count)
	{
		Glove[] gloves = Standing();
		// Nothing is returned until exactly count gloves stand, so gloves still moving in are
		// never picked. Paired means the kind appears more than once.
		return gloves.Length != count ? new Glove[0] : gloves.Where(g => gloves.Count(o => o.CurrentChildIndex == g.CurrentChildIndex) > 1 == paired).ToArray();
	}
	static void ClickOn(Glove g) => Host.Click(g.transform.position.x, g.transform.position.y);

	[Fact]
	public void PickingTheGloveWithoutAPairInEachRoundWins()
	{
		var log = Play.Start("gloves");
		foreach (int count in new[] { 3, 5 })
		{
			Assert.True(Play.Until(() => Kind(false, count).Length == 1));
			ClickOn(Kind(false, count)[0]);
		}
		Assert.True(Play.Until(() => Host.Ended));
		Assert.Contains("END GAME!", log);
		Assert.Contains("sound: success", log);
	}

	[Fact]
	public void EachPairedGloveCostsALifeUntilTheGameIsLost()
	{
		var log = Play.Start("gloves");
		Assert.True(Play.Until(() => Kind(true, 3).Length == 2));
		foreach (Glove g in Kind(true, 3)) ClickOn(g);
		Assert.Equal(2, log.Count(l => l == "sound: bad"));
		// Two lives are gone, and the right glove ends the first round.
		ClickOn(Kind(false, 3).Single());
		Assert.True(Play.Until(() => Kind(true, 5).Length == 4));
		// A third wrong glove ends the game at once.
		ClickOn(Kind(true, 5)[0]);
		Assert.True(Host.Ended);
		Assert.Contains("END GAME BAD!", log);
	}
}
