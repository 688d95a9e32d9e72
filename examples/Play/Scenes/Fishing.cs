// Scene `fishing`: FishingMain with the hook, FishSpawner and the Fish prefab (two kinds, letters M N W; M to fish).
using UnityEngine;

public static partial class Scenes
{
	public static void Fishing()
	{
		Stage();
		var game = Game<FishingMain>("FishingMain");
		game.lifeHud = Lives();
		(game.clickFXClip, game.goodFXClip, game.endFXClip, game.badFXClip) = (Clip("click"), Clip("good"), Clip("end"), Clip("bad"));
		game.poofFX = Particle("poof");
		game.ofFishing = 2;
		// The hook hangs from above: at rest its head is at y 4, over the water; a dive takes the head to y -3.
		var hook = game.hook = Node("hook", 0, 16).AddComponent<FishingHook>();
		hook.hookHead = Obj("hookHead", 0, -12, hook.transform, 0.5f);
		hook.hookHead.GetComponent<Collider2D>().isTrigger = true;
		hook.waveObject = Obj("wave", 0, 0, prefabs, 0);
		(hook.bottom_Y, hook.up_Y, hook.hookMuveDuration) = (16, 9, 0.5f);
		Obj("water", 0, -2.5f, null, 0);
		var spawner = Game<FishSpawner>("FishSpawner");
		spawner.letterSequence = Seq<EduUtils.Visual.ObjectSequence>("ask", 0, 4.5f, null, 0, "M", "N", "W");
		spawner.fishPrefab = Seq<Fish>("Fish", 0, 0, prefabs, 0, "red", "blue");
		foreach (GameObject kind in spawner.fishPrefab.children)
		{
			Seq<EduUtils.Visual.ObjectSequence>("letters", 0, 0, kind.transform, 0, "M", "N", "W");
			GameObject body = Obj("body", 0, 0, kind.transform);
			(body.tag, body.GetComponent<BoxCollider2D>().size) = ("Fish", new Vector2(2, 1));
		}
		spawner.fishPrefab.rightFishHookPositions = spawner.fishPrefab.leftFishHookPositions = new[] { new Vector3(0, -0.5f), new Vector3(0, -0.5f) };
		(spawner.point_A, spawner.point_B) = (Node("A", -10, -1.5f).transform, Node("B", 10, -1.5f).transform);
		(spawner.duration, spawner.time, spawner.repeatRate, spawner.maxFishOnPath) = (12, 0.5f, 2, 3);
	}
}
