// Scene `zuma`: ZumaGameController with a four-point path, a wall where objects become clickable, seven tree slots.
using System.Linq;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
	public static void Zuma()
	{
		Stage();
		string[] kinds = { "red", "green", "blue" };
		var path = Node("ZumaPath").AddComponent<ZumaPath>();
		path.lineRenderer = path.gameObject.AddComponent<LineRenderer>();
		// The four points form a rectangle walked clockwise: (-7,3), (5,3), (5,-3) and (-7,-3).
		float[] xs = { -7, 5, 5, -7 }, ys = { 3, 3, -3, -3 };
		Transform[] points = xs.Select((x, i) => Node("point" + i, x, ys[i], path.transform).transform).ToArray();
		// Each point links to the next one; the last has no nextPoint, so the path ends at
		// (-7,-3).
		path.pathes = points.Select((p, i) => new ZumaPath.PathPoint { pointToObject = p, nextPoint = i < 3 ? points[i + 1] : null }).ToList();
		// The trigger wall sits on the top edge at x -6. Objects start at the spawn at x -8.5, so
		// they pass the first path point at x -7 before reaching the wall.
		var wall = Obj("wall", -6, 3);
		(wall.tag, wall.GetComponent<BoxCollider2D>().isTrigger) = ("wall", true);
		var game = Game<ZumaGameController>("ZumaGameController");
		game.lifeHud = Lives();
		(game.goodFXClip, game.badFXClip) = (Clip("good"), Clip("bad"));
		(game.starsFX, game.poofFX) = (Particle("stars"), Particle("poof"));
		game.spawnpoint = Node("spawn", -8.5f, 3).transform;
		// Seq with childSize 1 gives each colour its own 1 by 1 collider.
		game.zumaObjectPrefab = Seq<ZumaObject>("ZumaObject", 0, 0, prefabs, 1, kinds);
		game.zumaObjectPrefab.speed = 1;
		(game.timer, game.rate) = (0.5f, 1.5f);
		var tree = Node("tree", 7.5f, 0).transform;
		game.firObjects = new ObjectSequence[7];
		for (int i = 0; i < 7; i++)
		{
			// The slots zigzag between x -0.5 and 0.5 from y 3 down to -3 under the tree at (7.5,
			// 0). They all start hidden.
			game.firObjects[i] = Seq<ObjectSequence>("fir" + i, i % 2 - 0.5f, 3 - i, tree, 0, kinds);
			game.firObjects[i].gameObject.SetActive(false);
		}
	}
}
