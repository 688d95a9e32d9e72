// Scene `flags`: R_WordMainController with FlagSpawner and the Flag prefab: three parts (red, yellow, blue) to click,
// a word sequence per part (the shown word belongs to one part), the full flag, a star particle per part, three lives.
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
	public static void Flags()
	{
		Stage();
		var game = Game<R_WordMainController>("R_WordMainController");
		game.lifeHud = Lives();
		(game.goodFXClip, game.badFXClip) = (Clip("good"), Clip("bad"));
		game.toAsk = 2;
		game.flagSpawner = Node("FlagSpawner").AddComponent<FlagSpawner>();
		var flag = game.flagSpawner.flagPrefab = Node("Flag", 0, 0, prefabs).AddComponent<Flag>();
		flag.flag = Obj("full_flag", 0, 0, flag.transform, 0);
		flag.flag.SetActive(false);
		string[] parts = { "red", "yellow", "blue" };
		string[][] words = { new[] { "rose", "cherry", "tomato" }, new[] { "sun", "lemon", "banana" }, new[] { "sky", "sea", "plum" } };
		flag.clickableObjects = new GameObject[3];
		flag.wordsSequence = new ObjectSequence[3];
		game.starsParticleFX = new ParticleSystemCleaner[3];
		for (int i = 0; i < 3; i++)
		{
			flag.clickableObjects[i] = Obj(parts[i], -3 + 3 * i, 0, flag.transform, 2.5f);
			flag.wordsSequence[i] = Seq<ObjectSequence>(parts[i] + "_words", 0, -3.5f, flag.transform, 0, words[i]);
			flag.wordsSequence[i].gameObject.SetActive(false);
			game.starsParticleFX[i] = Particle("stars_" + parts[i]);
		}
		(flag.SPAWN_Y, flag.SCREEN_Y, flag.moveDuration) = (10, 0.5f, 1);
	}
}
