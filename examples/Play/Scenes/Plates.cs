// Scene `plates`: PlateSequenceController with the plate prefab (two plate groups, round and square, each with two
// textures of three parts), a box for one missing part and a box for two, stars and sparkle particles, three lives.
using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
	public static void Plates()
	{
		Stage();
		var game = Game<PlateSequenceController>("PlateSequenceController");
		game.lifeHud = Lives();
		(game.goodFXClip, game.badFXClip, game.spawnFXClip, game.clapFX) = (Clip("good"), Clip("bad"), Clip("spawn"), Clip("clap"));
		(game.starsFX, game.sparkleFX) = (Particle("stars"), Particle("sparkle", 0.5f));
		game.starsFXParicle = game.starsFX;
		var plate = game.platePrefab = Node("Plate", 0, 0, prefabs).AddComponent<ObjectSequence>();
		plate.tag = "plate";
		var move = plate.gameObject.AddComponent<DOTweenAnimation>();
		(move.endValueV3, move.duration) = (new Vector3(0, 2), 1);
		foreach (string shape in new[] { "round", "square" })
		{
			var textures = Node(shape, 0, 0, plate.transform).AddComponent<ObjectSequence>();
			foreach (string texture in new[] { "dots", "stripes" })
			{
				var group = Node(texture, 0, 0, textures.transform).AddComponent<PlateGroup>();
				group.groupIndex = group.transform.GetSiblingIndex();
				for (int i = 0; i < 3; i++) Obj(texture + "_part" + (i + 1) + "of3", -1 + i, i == 1 ? 0.5f : 0, group.transform, 0);
			}
			textures.setCurrentChildIndex(0);
		}
		plate.setCurrentChildIndex(0);
		game.boxShapes = new GameObject[2];
		for (int n = 0; n < 2; n++)
		{
			var box = game.boxShapes[n] = Obj("box_for_" + (n + 1), -4 + 8 * n, -3, null, 1.5f);
			for (int i = 0; i < 3; i++) Node("slot" + i, -2 + 2 * i, 0, box.transform);
		}
		(game.toAsk, game.spawn_Y, game.shapeMoveDuration, game.delay) = (2, 8, 0.5f, 0.1f);
	}
}
