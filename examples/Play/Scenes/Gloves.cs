// Scene `gloves`: GlovesSpawner with the Glove prefab (three kinds), five screen places and three lives.
using UnityEngine;

public static partial class Scenes
{
	public static void Gloves()
	{
		Stage();
		var game = Game<GlovesSpawner>("GlovesSpawner");
		game.lifeHud = Lives();
		(game.goodFXClip, game.badFXClip, game.succesFXClip) = (Clip("good"), Clip("bad"), Clip("success"));
		game.gloveFXParticle = Particle("gloveStars");
		// The Glove prefab sits under the inactive prefabs holder and shows "red" first.
		game.glovePrefab = Seq<Glove>("Glove", 0, 0, prefabs, 0, "red", "green", "blue");
		// Its children have no collider, so the root gets a 2 by 2 box.
		game.glovePrefab.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
		game.screenPositions = new Transform[5];
		// The five places are spaced 3 apart, at x -6, -3, 0, 3 and 6, all at y -1.
		for (int i = 0; i < 5; i++) game.screenPositions[i] = Node("place" + i, -6 + 3 * i, -1).transform;
		game.askSequence = new[] { 3, 5 };
		game.spawn_Y = 8;
		(game.distance, game.time) = (10, 1);
	}
}
