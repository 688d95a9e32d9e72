// Scene `elements`: D_ElementSort; the spoken element falls from above onto two closed doors, the door of its
// side (blue left, yellow right) opens and it falls to the floor.
using System.Linq;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
	public static void Elements()
	{
		Stage();
		var game = Game<D_ElementSort>("D_ElementSort");
		game.lifeHud = Lives();
		(game.goodFXClip, game.badFXClip, game.clapFX) = (Clip("good"), Clip("bad"), Clip("clap"));
		string[] blue = { "water", "ice", "rain" }, yellow = { "sun", "sand", "fire" };
		game.clips = Clips(blue.Concat(yellow).ToArray());
		var element = Node("element", 0, 0, prefabs).AddComponent<ObjectSequence>();
		Seq<ObjectSequence>("blue", 0, 0, element.transform, 0, blue);
		Seq<ObjectSequence>("yellow", 0, 0, element.transform, 0, yellow);
		element.setCurrentChildIndex(0);
		element.gameObject.AddComponent<BoxCollider2D>();
		element.gameObject.AddComponent<Rigidbody2D>();
		game.baseSequence = element;
		// A door turns about its outer end (its hinge); its plank reaches to x = 0.
		GameObject Door(string name, float x)
		{
			GameObject d = Obj(name, x, -1, null, 0);
			var box = d.AddComponent<BoxCollider2D>();
			(box.size, box.offset) = (new Vector2(Mathf.Abs(x), 1), new Vector2(-x / 2, 0));
			return d;
		}
		game.Doors = new[] { Door("leftDoor", -3), Door("rightDoor", 3) };
		GameObject floor = Obj("floor", 0, -4.5f);
		(floor.tag, floor.GetComponent<BoxCollider2D>().size) = ("wall", new Vector2(16, 1));
		game.relistenButton = Obj("relistenButton", 7.5f, 4);
		game.toAsk = 3;
	}
}
