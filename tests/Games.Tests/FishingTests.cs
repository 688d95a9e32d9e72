using System.Linq;
using UnityEngine;
using Xunit;

public class FishingTests
{
	// A swimming fish with that letter (0 = the asked one), well on screen and apart from the others, while the hook rests.
	static Fish Target(bool asked)
	{
		// A fish with a parent is no longer swimming, so it is left out.
		Fish[] swimming = Object.FindObjectsOfType<Fish>().Where(f => f.transform.parent == null).ToArray();
		// The hook is at rest only at y 15.9 or above; while it moves there is no target.
		if (Host.Find("hook").position.y < 15.9f) return null;
		// The fish must be well on screen and more than 3 apart from every other fish, so the hook
		// cannot reach the wrong one.
		return swimming.FirstOrDefault(f => (f.LetterSequence.CurrentChildIndex == 0) == asked && Mathf.Abs(f.transform.position.x) < 6
			&& swimming.All(o => o == f || Mathf.Abs(o.transform.position.x - f.transform.position.x) > 3));
	}
	// Clicks above the fish, a little ahead of it (it swims against its localScale.x).
	static void Hook(Fish f) => Host.Click(f.transform.position.x - f.getScale() * 0.5f, 3);

	[Fact]
	public void CatchingTwoFishWithTheAskedLetterWins()
	{
		var log = Play.Start("fishing");
		for (int caught = 1; caught <= 2; caught++)
		{
			// Finding a target may take up to 60 s; the catch must score within 3 s.
			Assert.True(Play.Until(() => Target(true) != null, 60));
			Hook(Target(true));
			Assert.True(Play.Until(() => log.Count(l => l == "sound: good") == caught, 3));
		}
		Assert.True(Play.Until(() => Host.Ended, 3));
		Assert.Contains("END GAME GOOD!", log);
		Assert.Contains("GAME RESULT: won", log);
	}

	[Fact]
	public void AFishWithAnotherLetterCostsALife()
	{
		var log = Play.Start("fishing");
		Assert.True(Play.Until(() => Target(false) != null, 60));
		Hook(Target(false));
		Assert.True(Play.Until(() => log.Contains("sound: bad"), 3));
		Assert.NotNull(Host.Find("poof(Clone)"));
		Assert.Equal(2, Play.Lives());
	}
}
