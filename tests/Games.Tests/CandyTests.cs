/*
 * Plays the candy-row game by clicking candies in pairs. Rows are read back by each candy's row
 * index and sorted by world x, so they match the board as drawn. The tests solve the board, try
 * swaps that must be refused, and check that each row's element list follows the candies that
 * moved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CandyTests
{
	// The candies of a row, left to right, as shown.
	static CandySequence[] Row(int r) => Object.FindObjectsOfType<CandySequence>()
		.Where(c => c.atachedRow.rowIndex == r).OrderBy(c => c.transform.position.x).ToArray();
	/// <summary>
	/// The 0.5 s wait outlasts the default 0.4 s switchDuration, so SwitchDone has already updated
	/// atachedRow before the next Row call.
	/// </summary>
	static void Swap(CandySequence a, CandySequence b) { Host.Click(a.name); Host.Click(b.name); Host.Wait(0.5f); }
	static void ToMiddle(CandySequence c)
	{
		// Each swap moves the candy one place toward index 2, and the row is read again every
		// time: a candy at 0 swaps with 1, then with 2.
		for (int i; (i = System.Array.IndexOf(Row(c.atachedRow.rowIndex), c)) != 2;) Swap(c, Row(c.atachedRow.rowIndex)[i < 2 ? i + 1 : i - 1]);
	}

	[Fact]
	public void SwappingUntilEachRowHoldsOneColourWins()
	{
		var log = Play.Start("candy");
		// Row r takes colour r: a candy of it from a lower row goes up through the middles.
		for (int r = 0; r < 2 && !Host.Ended; r++)
			while (Row(r).Any(c => c.CurrentChildIndex != r))
			{
				CandySequence wrong = Row(r).First(c => c.CurrentChildIndex != r);
				// A candy of colour r is looked for first in the row below, then in row 2.
				CandySequence right = Row(r + 1).Concat(Row(2)).First(c => c.CurrentChildIndex == r);
				ToMiddle(wrong);
				ToMiddle(right);
				// If it is two rows down (row 2 while r = 0), it is first swapped with the middle
				// candy of row 1.
				if (right.atachedRow.rowIndex - r == 2) Swap(right, Row(1)[2]);
				Swap(right, wrong);
			}
		Assert.True(Host.Ended);
		Assert.Contains("GAME DONE!", log);
	}

	[Fact]
	public void CandiesThatMayNotSwapAndTheSameCandyTwiceOnlyClearTheSelection()
	{
		var log = Play.Start("candy");
		var game = Object.FindObjectsOfType<CandyRowController>().Single();
		CandySequence[] top = Row(0), mid = Row(1);
		// These pairs are a gap in one row, different places in two rows, and one candy twice;
		// none may swap or stay enlarged.
		foreach (var (a, b) in new[] { (top[0], top[2]), (top[1], mid[1]), (top[3], top[3]) })
		{
			Swap(a, b);
			Assert.Null(game.firstCandy);
			Assert.Equal(Vector3.one, a.transform.localScale);
		}
		Assert.DoesNotContain("sound: swap", log);
		Assert.Equal(top, Row(0));
	}

	[Fact]
	public void SwapsKeepEachRowsListOfItsCandies()
	{
		Play.Start("candy");
		CandySequence[] top = Row(0), mid = Row(1);
		Swap(top[0], top[1]);
		Swap(top[2], mid[2]);
		// Both sides are sorted by name, so only which candies belong to the row is compared.
		for (int r = 0; r < 2; r++)
			Assert.Equal(Row(r).OrderBy(c => c.name), Row(r)[0].atachedRow.candyRowArray.elements.OrderBy(c => c.name));
	}
}
