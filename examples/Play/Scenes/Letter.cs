// Scene `letter`: C_SequenceGame with the C_Sequence prefab (words with a C, words without), the letter C and the trash.
using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
	public static void Letter()
	{
		Stage();
		var game = Game<C_SequenceGame>("C_SequenceGame");
		game.lifeHud = Lives();
		(game.goodFXClip, game.badFXClip) = (Clip("good"), Clip("bad"));
		// The clips are one second long and follow the word order of the prefab: two words with a
		// C, then two without.
		game.clips = new[] { Clip("cat", 1), Clip("cake", 1), Clip("dog", 1), Clip("sun", 1) };
		(game.starsFX, game.poofFX) = (Particle("stars"), Particle("poof"));
		// C_Sequence holds two word sequences, and the "withC" group is shown first.
		var words = game.objectSequencePrefab = Node("C_Sequence", 0, 0, prefabs).AddComponent<C_Sequence>();
		Seq<ObjectSequence>("withC", 0, 0, words.transform, 0, "cat", "cake");
		Seq<ObjectSequence>("withoutC", 0, 0, words.transform, 0, "dog", "sun");
		words.setCurrentChildIndex(0);
		(words.start_x, words.start_y) = (-1.45f, 8);
		game.c_letter = Obj("C", -5, -2.5f, null, 2);
		// The pulse scales to 1.2 over 0.25 s, and two Yoyo loops grow it and bring it back. Since
		// autoPlay is false, it only runs when started.
		var pulse = game.c_letter.AddComponent<DOTweenAnimation>();
		(pulse.animationType, pulse.endValueFloat, pulse.duration, pulse.loops, pulse.loopType, pulse.autoPlay) = (DOTweenAnimation.AnimationType.Scale, 1.2f, 0.25f, 2, LoopType.Yoyo, false);
		game.trash = Obj("trash", 5, -2.5f, null, 2);
		game.relistenButton = Obj("relisten", 7.5f, 4);
		// The head starts on "calm", child 0, of its three faces.
		game.bubuHead = Seq<ObjectSequence>("bubu", -7, 2, null, 0, "calm", "happy", "sad");
		game._bar = Obj("bar", 0, 4.5f, null, 0).AddComponent<ScalingBar>();
		(game.toAsk, game.SCREEN_Y, game.duration) = (3, 1, 1);
	}
}
