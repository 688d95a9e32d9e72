// Scene `candy`: CandyRowController with three rows of five candies (three colours, five of each) laid out
// scrambled; candies change rows through the middle points. The host ends the game on OnGameDone.
using UnityEngine;

public static partial class Scenes
{
	public static void Candy()
	{
		Stage();
		var game = Game<CandyRowController>("CandyRowController");
		(game.clickFXClip, game.swapFXClip, game.badSwapFXClip) = (Clip("click"), Clip("swap"), Clip("badSwap"));
		game.OnGameDone += () => Host.End("won");
		Transform up = Node("midUp", 0, 1).transform, down = Node("midDown", 0, -1).transform;
		int[,] colours = { { 1, 0, 2, 0, 0 }, { 0, 1, 1, 2, 1 }, { 2, 2, 0, 1, 2 } };
		game.rows = new CandySequenceRow[3];
		for (int r = 0; r < 3; r++)
		{
			var row = game.rows[r] = Node("row" + r, 0, 2 - 2 * r).AddComponent<CandySequenceRow>();
			(row.rowIndex, row.isMidRow) = (r, r == 1);
			row.midPoints = r == 0 ? new[] { up } : r == 1 ? new[] { up, down } : new[] { down };
			for (int i = 0; i < 5; i++)
			{
				var candy = Seq<CandySequence>("candy" + (5 * r + i), 1.5f * i - 3, 0, row.transform, 0, "red", "green", "yellow");
				candy.gameObject.AddComponent<BoxCollider2D>();
				(candy.atachedRow, candy.candyPosition) = (row, i);
				candy.setCurrentChildIndex(colours[r, i]);
			}
		}
	}
}
