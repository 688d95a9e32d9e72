// Scene `face`: FacePuzzleGame with a main face of four parts, each showing its own part type, and four answer
// pieces; every part type comes in four faces, so names read e.g. piece2/parts/nose/face1; three lives.
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
	public static void Face()
	{
		Stage();
		var game = Game<FacePuzzleGame>("FacePuzzleGame");
		game.lifeHud = Lives();
		(game.goodFXClip, game.badFXClip) = (Clip("good"), Clip("bad"));
		game.goodStarsFX = Particle("stars");
		game.Rounds = 2;
		string[] parts = { "hair", "eyes", "nose", "mouth" };
		FacePiece Piece(string name, float x, float y, Transform parent, int part)
		{
			var p = Node(name, x, y, parent).AddComponent<FacePiece>();
			p.face = Node("parts", 0, 0, p.transform).AddComponent<ObjectSequence>();
			foreach (string t in parts) Seq<ObjectSequence>(t, 0, 0, p.face.transform, 0, "face0", "face1", "face2", "face3");
			p.face.setCurrentChildIndex(part);
			p.questionMark = Obj("questionMark", 0, 0, p.transform, 0);
			p.questionMark.SetActive(false);
			return p;
		}
		(game.mainFace, game.pieces) = (new FacePiece[4], new FacePiece[4]);
		Transform main = Node("mainFace", -5, 0).transform, answers = Node("pieces", 0, -1).transform;
		for (int i = 0; i < 4; i++) game.mainFace[i] = Piece(parts[i], 0, 2.4f - 1.6f * i, main, i);
		for (int i = 0; i < 4; i++)
		{
			game.pieces[i] = Piece("piece" + i, -1 + 2.5f * i, 0, answers, 0);
			game.pieces[i].gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
		}
	}
}
