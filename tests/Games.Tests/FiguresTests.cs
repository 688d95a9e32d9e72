/*
 * Plays the figures game: for each controller, it clicks the number button equal to the shown
 * figure's squares or circles. It waits each time until the controller's ladder is in place. The
 * tests cover a win over two rounds, a wrong button that counts once and is then switched off, and
 * asking more figures than there are sets.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class FiguresTests
{
	// Waits for the controller's ladder to stand on the screen, then gives a button showing the shown figure's
	// count of the controller's kind (right) or another number.
	static ObjectSequence Button(FigureStuffController c, bool right)
	{
		// The ladder counts as on screen once it rests within 0.01 of y = -4.66.
		Assert.True(Play.Until(() => Mathf.Abs(c.numbersLadder.transform.position.y + 4.66f) < 0.01f));
		FigureElement shown = Object.FindObjectsOfType<FigureElement>().Single();
		int count = c.figureType == FigureStuffController.FigureType.SQUARE ? shown.squares : shown.circles;
		// This reads as (index + 1 == count) == right, with button i showing i + 1. A count of 3
		// gives button 2 for a right answer and any other button for a wrong one.
		return c.squareButtonsSequence.First(b => b.CurrentChildIndex + 1 == count == right);
	}
	static void ClickOn(ObjectSequence b) => Host.Click(b.transform.position.x, b.transform.position.y);
	static FigureStuffSequenceManager Game() => Object.FindObjectsOfType<FigureStuffSequenceManager>().Single();

	[Fact]
	public void CountingTheSquaresThenTheCirclesOfTwoFiguresWins()
	{
		var log = Play.Start("figures");
		for (int round = 0; round < 2; round++)
			foreach (FigureStuffController c in Game().figureStuffControllers) ClickOn(Button(c, true));
		Assert.True(Play.Until(() => Host.Ended));
		// Four good sounds, one for each right click over the two rounds.
		Assert.Equal(4, log.Count(l => l == "sound: good"));
		Assert.Contains("END GAME GOOD!", log);
		Assert.Contains("GAME RESULT: won", log);
	}

	[Fact]
	public void AWrongNumberCostsALifeOnceAndThatButtonNoLongerAnswers()
	{
		var log = Play.Start("figures");
		ObjectSequence wrong = Button(Game().figureStuffControllers[0], false);
		ClickOn(wrong);
		ClickOn(wrong);
		Assert.Equal(1, log.Count(l => l == "sound: bad"));
		Assert.Equal(2, Play.Lives());
		// The wrong button's collider is disabled, so the second click is not counted.
		Assert.False(wrong.GetComponent<BoxCollider2D>().enabled);
	}

	[Fact]
	public void MoreFiguresToAskThanSetsShowsEachOneAgain()
	{
		var log = Play.Start("figures");
		// toAsk is raised to 4, more than the sets, before the rounds begin.
		Game().toAsk = 4;
		for (int round = 0; round < 4; round++)
			foreach (FigureStuffController c in Game().figureStuffControllers)
			{
				ObjectSequence right = Button(c, true);
				// Exactly one active disintegration effect must exist, and it must read 0, so a
				// figure shown again starts whole.
				Assert.Equal(0, Object.FindObjectsOfType<_2dxFX_DesintegrationFX>().Single(fx => fx.gameObject.activeInHierarchy).Desintegration);
				ClickOn(right);
			}
		Assert.True(Play.Until(() => Host.Ended));
		Assert.Equal(8, log.Count(l => l == "sound: good"));
		Assert.Contains("GAME RESULT: won", log);
	}
}
