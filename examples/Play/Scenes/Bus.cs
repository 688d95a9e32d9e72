// Scene `bus`: BusGameManaager with the bus (kid count 0-4, two wheels), ten kids, the traffic light and three lives.
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes
{
	public static void Bus()
	{
		Stage();
		var game = Game<BusGameManaager>("BusGameManaager");
		game.lifeHud = Lives();
		(game.goodFXClip, game.badFXClip, game.clickFXClip) = (Clip("good"), Clip("bad"), Clip("click"));
		game.busClips = Clips("free seats 0", "free seats 1", "free seats 2", "free seats 3", "free seats 4");
		game.starsFX = Particle("stars");
		(game.stationX, game.endX) = (-2, 12);
		game.bus = Obj("Bus", -12, 0, null, 0).AddComponent<Bus>();
		game.bus.busNumberSequence = Seq<ObjectSequence>("kids on bus", 0, 1, game.bus.transform, 0, "0", "1", "2", "3", "4");
		foreach (float x in new[] { -1.2f, 1.2f })
			Obj("wheel", x, -1, game.bus.transform, 0).AddComponent<Wheel>().stationX = game.stationX;
		// Kids who board leave with the bus (only reload brings them back): ten for the five questions' 0+1+2+3+4.
		game.kids = new GameObject[10];
		for (int i = 0; i < 10; i++) game.kids[i] = Obj("kid", 2 + 1.4f * (i % 5), -2.5f - 1.5f * (i / 5));
		game.trafficLight = Obj("trafficLight", 4, 2.5f, null, 1.5f);
		game.lightSequence = Seq<ObjectSequence>("light", 0, 0, game.trafficLight.transform, 0, "red", "yellow", "green");
		game.reload = Obj("reload", 7.5f, 4);
		game.relistenButton = Obj("relisten", 6, 4);
	}
}
