/*
 * Tests for the "plates" game. Each plate comes down missing some parts. The tests read how many
 * parts are missing, click the box named after that count, and then click a part whose name
 * depends on it. Separate tests check the life and grey penalties for a wrong box and a wrong
 * part, and that a repeated right click loads only one new plate.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PlatesTests
{
	// The plate that has come down (not a part copy, which is flipped) and how many parts its shown texture misses.
	static Transform Plate() => GameObject.FindGameObjectsWithTag("plate").Select(g => g.transform).FirstOrDefault(t => t.position.y < 3.05f && t.localScale.y > 0);
	static int Missing(Transform plate)
	{
		Transform texture = plate.GetComponentsInChildren<PlateGroup>()[0].transform;
		// Parts are children of the first PlateGroup, and a hidden child counts as missing, so two
		// inactive children give 2.
		return texture.Cast<Transform>().Count(p => !p.gameObject.activeSelf);
	}

	[Fact]
	public void CompletingBothPlatesWins()
	{
		var log = Play.Start("plates");
		for (int round = 0; round < 2; round++)
		{
			// Round 0 waits for a plate before any load is logged. Round 1 also needs one "Load
			// new plate", so it does not act on the finished plate.
			Assert.True(Play.Until(() => log.Count(l => l == "Load new plate") == round && Plate() != null));
			int missing = Missing(Plate());
			Assert.True(Host.Click("box_for_" + missing));
			Host.Wait(1);
			// One missing part is answered with "good_shape", and any other count with
			// "goodShapePart".
			Assert.True(Host.Click(missing == 1 ? "good_shape" : "goodShapePart"));
		}
		Assert.True(Play.Until(() => Host.Ended));
		Assert.Contains("END GAME GOOD!", log);
		Assert.Equal(2, log.Count(l => l == "sound: good"));
	}

	[Fact]
	public void AWrongBoxTurnsGreyAndAWrongPartVanishesEachCostingALife()
	{
		var log = Play.Start("plates");
		Assert.True(Play.Until(() => Plate() != null));
		int missing = Missing(Plate());
		// This assumes one or two parts are missing, so 3 - missing picks the other box: 1 gives
		// box_for_2, and 2 gives box_for_1.
		GameObject wrongBox = Host.Find("box_for_" + (3 - missing)).gameObject;
		Host.Click(wrongBox.name);
		Assert.NotNull(wrongBox.GetComponent<_2dxFX_GrayScale>());
		Host.Click("box_for_" + missing);
		Host.Wait(1);
		GameObject wrongPart = Object.FindObjectsOfType<PolygonCollider2D>().Select(c => c.gameObject).First(g => !g.name.StartsWith("good"));
		Host.Click(wrongPart.transform.position.x, wrongPart.transform.position.y);
		// Unity's overloaded equality makes a destroyed object compare equal to null, so this
		// proves the part vanished.
		Assert.True(wrongPart == null);
		Assert.Equal(2, log.Count(l => l == "sound: bad"));
		Assert.Equal(1, Play.Lives());
	}

	[Fact]
	public void ClickingTheRightPartAgainLoadsOnlyOnePlate()
	{
		var log = Play.Start("plates");
		Assert.True(Play.Until(() => Plate() != null));
		// With seed 1 the first plate is missing one part, which makes "good_shape" the right
		// part.
		Assert.Equal(1, Missing(Plate()));
		Host.Click("box_for_1");
		Host.Wait(1);
		Host.Click("good_shape");
		Host.Click("good_shape");
		Assert.True(Play.Until(() => log.Contains("Load new plate")));
		Host.Wait(3);
		// Three seconds after the double click, only one load has been logged and the game goes
		// on.
		Assert.Equal(1, log.Count(l => l == "Load new plate"));
		Assert.False(Host.Ended);
	}
}
