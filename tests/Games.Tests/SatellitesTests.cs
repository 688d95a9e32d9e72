using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class SatellitesTests
{
	// The planets on their orbits that have no satellite turning around them yet.
	static Transform[] Bare() => Object.FindObjectsOfType<ObjectSequence>()
		.Where(p => p.name == "Planete(Clone)" && p.CurrentChild.transform.GetChild(0).GetChild(0).childCount == 0).Select(p => p.transform).ToArray();

	[Fact]
	public void ShootingASatelliteToEveryKindOfPlanetWins()
	{
		var log = Play.Start("satellites");
		var game = Object.FindObjectsOfType<SateliteShooterMain>().Single();
		for (float t = 0; t < 120 && !Host.Ended; t += 0.1f)
		{
			// Positions before the step give each planet's speed over 0.1 s.
			var seen = Bare().ToDictionary(p => p, p => p.position);
			Host.Wait(0.1f);
			// Watch each bare planet move and shoot from the arrow whose satellite would meet it.
			foreach (var (p, was) in seen.Select(s => (s.Key, s.Value)).Where(s => s.Key != null))
				for (int i = 0; i < 3; i++)
				{
					Vector3 at = p.position, from = game.SateliteSpawnPoints[i].position, to = game.SateliteTargetPoints[i].position;
					// The flight time scales with the share of the height flown: a planet halfway
					// up is reached in half of sateliteFlyTime.
					float fly = game.sateliteFlyTime * (at.y - from.y) / (to.y - from.y);
					// Shoots when the planet's x, moved on for the flight time, comes within 0.2
					// of the arrow's spawn x.
					if (Mathf.Abs(at.x + (at.x - was.x) / 0.1f * fly - from.x) < 0.2f) Host.Click("arrow" + i);
				}
		}
		Assert.True(Host.Ended);
		Assert.Contains("GAME RESULT: won", log);
		// Eight good sounds are needed to win.
		Assert.Equal(8, log.Count(l => l == "sound: good"));
	}
}
