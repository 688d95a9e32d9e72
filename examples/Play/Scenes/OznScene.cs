// Scene `ozn`: OznGame with the Ozn prefab (three kinds of saucer), eight points, two rounds (toAsk 2) and three lives.
using UnityEngine;

public static partial class Scenes
{
	public static void Ozn()
	{
		Stage();
		var game = Game<OznGame>("OznGame");
		game.lifeHud = Lives();
		(game.goodFXClip, game.badFXClip, game.clickFXClip) = (Clip("good"), Clip("bad"), Clip("click"));
		(game.oznDestroyFX, game.oznGoodFX) = (Particle("oznDestroy"), Particle("oznGood"));
		// Three kinds, one child each: red, green, blue.
		var ozn = game.oznPrefab = Seq<Ozn>("Ozn", 0, 0, prefabs, 1.5f, "red", "green", "blue");
		ozn.transform.localScale = new Vector3(0.1f, 0.1f, 1);
		(ozn.shakeDuration, ozn.shakeStrength, ozn.shakeVibrato, ozn.shakeRandomnes) = (0.5f, 30, 10, 90);
		// Not a child of the prefab: ObjectSequence takes every direct child for a kind.
		ozn.border = Obj("border", 0, 0, prefabs, 0);
		game.points = new Transform[8];
		// Two rows of four points at x -5.25, -1.75, 1.75, 5.25: points 0 to 3 at y 2, points 4 to
		// 7 at y -2.
		for (int i = 0; i < 8; i++) game.points[i] = Node("point" + i, -5.25f + 3.5f * (i % 4), i < 4 ? 2 : -2).transform;
		(game.toAsk, game.destroyDelay) = (2, 0.5f);
	}
}
