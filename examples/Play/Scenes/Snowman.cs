// Scene `snowman`: SyllableSnowmanCountGame with two snowmen (one and two syllables), the word board and three lives.
using DG.Tweening;
using UnityEngine;

public static partial class Scenes
{
	public static void Snowman()
	{
		Stage();
		var game = Game<SyllableSnowmanCountGame>("SyllableSnowmanCountGame");
		game.lifeHud = Lives();
		(game.goodFXClip, game.badFXClip, game.jumpFXClip) = (Clip("good"), Clip("bad"), Clip("jump"));
		game.starsFX = Particle("stars");
		game.relistenButton = Obj("relisten", 7, 3);
		// The clip names match the board's children in name and order, so the four words line up
		// one to one.
		game.clips = Clips("cat", "dog", "apple", "tiger");
		game.boardPrefab = Seq<ObjectBoardController>("board", 0, 0, prefabs, 0, "cat", "dog", "apple", "tiger");
		(game.boardPrefab.START_Y, game.boardPrefab.SCREEN_Y, game.boardPrefab.moveDuration) = (7, 2, 1);
		game.boardPrefab.moveType = Ease.OutQuad;
		game.snowmans = new Snowman[2];
		for (int i = 0; i < 2; i++)
		{
			// The snowmen stand at x -3 and 3, each with a 2 by 2 box. Child 0 of the array holds
			// one syllable and child 1 holds two.
			var s = Obj(i == 0 ? "1syllable" : "2syllables", -3 + 6 * i, -2, null, 2).AddComponent<SnowmanController>();
			(s.jumpDuration, s.jumpPower, s.jumpValue, s.jumpMode) = (0.6f, 1, -2, Ease.OutQuad);
			(s.scaleDuration, s.scaleValue, s.scaleMode) = (0.2f, 0.8f, Ease.Linear);
			game.snowmans[i] = s;
		}
		// groupsCount is set to 2 below, which matches the two group definitions given here.
		game.groups = new() { new GroupDefinition { group = new[] { 0, 2 } }, new GroupDefinition { group = new[] { 2, 4 } } };
		(game.groupsCount, game.toAsk) = (2, 3);
	}
}
