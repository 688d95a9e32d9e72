// Scene `satellites`: SateliteShooterMain with eight planet kinds on eight orbits and three arrows that shoot satellites up.
using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
	public static void Satellites()
	{
		Stage();
		var game = Game<SateliteShooterMain>("SateliteShooter");
		game.goodFXClip = Clip("good");
		game.planetPrefab = Seq<ObjectSequence>("Planete", 0, 0, prefabs, 1.2f, "mercury", "venus", "earth", "mars", "jupiter", "saturn", "uranus", "neptune");
		foreach (Transform kind in game.planetPrefab.transform) Node("anchor", 0.9f, 0, Node("pivot", 0, 0, kind).transform);
		game.satelitePrefab = Seq<ObjectSequence>("Satelit", 0, 0, prefabs, 0, "dish", "panel", "probe");
		game.satelitePrefab.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
		// Orbit i crosses the screen at height h, every other one from the right, over the three lines of fire.
		game.orbits = new DOTweenPath[8];
		for (int i = 0; i < 8; i++)
		{
			float h = -2.4f + 0.9f * i, d = i % 2 == 0 ? 1 : -1;
			game.orbits[i] = Node("orbit" + i, -10 * d, h).AddComponent<DOTweenPath>();
			game.orbits[i].path.wps = new[] { new Vector3(-4 * d, h + 0.4f), new Vector3(4 * d, h + 0.4f), new Vector3(10 * d, h) };
		}
		(game.arrows, game.SateliteSpawnPoints, game.SateliteTargetPoints) = (new GameObject[3], new Transform[3], new Transform[3]);
		for (int i = 0; i < 3; i++)
		{
			game.arrows[i] = Obj("arrow" + i, -5 + 5 * i, -4.4f);
			game.SateliteSpawnPoints[i] = Node("spawn", 0, 0.9f, game.arrows[i].transform).transform;
			game.SateliteTargetPoints[i] = Node("target", 0, 10.5f, game.arrows[i].transform).transform;
		}
		(game.spawnInterval, game.orbitSpeed, game.sateliteFlyTime) = (3, 12, 1);
	}
}
