// Scene `figures`: FigureStuffSequenceManager with a squares and a circles FigureStuffController, each with its
// ladder of five number buttons; two sets of figures whose names tell their counts; three lives.
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Each figure set is a sequence of FigureElements, and the outer figures sequence switches
	/// between the sets; the counters hang off the game and share the same five number names.
	/// </summary>
	public static void Figures()
	{
		Stage();
		var game = Game<FigureStuffSequenceManager>("FigureStuffSequenceManager");
		game.lifeHud = Lives();
		(game.goodFXClip, game.badFXClip) = (Clip("good"), Clip("bad"));
		game.starsFXParticles = Particle("stars");
		game.toAsk = 2;
		game.figureSet_Sequence = Node("figures", 0, 1).AddComponent<ObjectSequence>();
		// Each tuple is (name, squares, circles); there are two sets of two figures, so the second
		// figure of set 0 is named "car_squares2_circles4".
		var sets = new[] { new[] { ("house", 3, 2), ("car", 2, 4) }, new[] { ("robot", 5, 1), ("tree", 1, 3) } };
		for (int i = 0; i < sets.Length; i++)
		{
			var set = Node("set" + i, 0, 0, game.figureSet_Sequence.transform).AddComponent<ObjectSequence>();
			foreach (var (name, squares, circles) in sets[i])
			{
				var e = Obj(name + "_squares" + squares + "_circles" + circles, 0, 0, set.transform, 0).AddComponent<FigureElement>();
				(e.squares, e.circles) = (squares, circles);
			}
			// Seq is not used here, so child 0 is chosen by hand; the outer sequence below shows
			// set 0 the same way.
			set.setCurrentChildIndex(0);
		}
		game.figureSet_Sequence.setCurrentChildIndex(0);
		string[] numbers = { "1", "2", "3", "4", "5" };
		string[] kinds = { "squares", "circles" };
		game.figureStuffControllers = new FigureStuffController[2];
		for (int k = 0; k < 2; k++)
		{
			var c = game.figureStuffControllers[k] = Node(kinds[k] + "Counter", k == 0 ? -6 : 6, 2).AddComponent<FigureStuffController>();
			(c.figureType, c.moveDuration) = (k == 0 ? FigureStuffController.FigureType.SQUARE : FigureStuffController.FigureType.CIRCLE, 0.5f);
			// The counter's kinds[k] object is a sequence with one child, "count", which lists the
			// five numbers with "1" shown first.
			Seq<ObjectSequence>("count", 0, -1, Obj(kinds[k], 0, 0, c.transform, 0).AddComponent<ObjectSequence>().transform, 0, numbers);
			// The ladder has no parent, so it sits at world (0, -7) and not under the counter.
			c.numbersLadder = Node(kinds[k] + "Ladder", 0, -7);
			c.squareButtonsSequence = new ObjectSequence[5];
			for (int i = 0; i < 5; i++)
			{
				// The buttons sit at x -4, -2, 0, 2 and 4, and each one starts on "1".
				c.squareButtonsSequence[i] = Seq<ObjectSequence>("button" + i, -4 + 2 * i, 0, c.numbersLadder.transform, 0, numbers);
				// Seq gave the digits no collider, so the button root needs this one to be hit.
				c.squareButtonsSequence[i].gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
			}
		}
	}
}
