/*
 * Plays the bus game through the test host: one test fills the bus right in five rounds and
 * expects a win, the other overloads it once and checks the lost life and the reload. The bus
 * counts as at the station when it stands within 0.01 of x = -2.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BusTests
{
	// The free seats the last spoken question names (its clip is "free seats N").
	static int Seats(System.Collections.Generic.List<string> log) => log.Last(l => l.StartsWith("sound: free seats")).Last() - '0';
	/// <summary>
	/// FirstOrDefault gives null when no bus exists, and the type pattern then fails, so the check
	/// reads false instead of throwing.
	/// </summary>
	static bool AtStation() => Object.FindObjectsOfType<Bus>().FirstOrDefault() is Bus b && b.busState == Bus.BusState.STAND && Mathf.Abs(b.transform.position.x + 2) < 0.01f;

	[Fact]
	public void PuttingAsManyKidsAsFreeSeatsOnTheBusWins()
	{
		var log = Play.Start("bus");
		for (int round = 0; round < 5; round++)
		{
			Assert.True(Play.Until(AtStation));
			// One kid click per free seat, so "free seats 3" gives three clicks.
			for (int k = Seats(log); k > 0; k--) Assert.True(Host.Click("kid"));
			Host.Click("trafficLight");
			// Waiting for the bus to leave keeps the next round from matching this round's stop.
			Assert.True(Play.Until(() => !AtStation()));
		}
		Assert.True(Play.Until(() => Host.Ended));
		Assert.Contains("END GAME GOOD!", log);
		Assert.Equal(5, log.Count(l => l == "sound: good"));
	}

	[Fact]
	public void TheLightWithTooManyKidsCostsALifeAndReloadAsksAgain()
	{
		var log = Play.Start("bus");
		Assert.True(Play.Until(AtStation));
		int seats = Seats(log);
		// Clicks one kid more than there are free seats.
		for (int k = seats + 1; k > 0; k--) Host.Click("kid");
		Host.Click("trafficLight");
		Assert.Equal("sound: bad", log.Last());
		Assert.Equal(2, Play.Lives());
		Host.Click("reload");
		Assert.True(Play.Until(AtStation));
		// After the reload, the question is spoken a second time with the same count, and all ten
		// kids are still in the scene.
		Assert.Equal(2, log.Count(l => l.StartsWith("sound: free seats")));
		Assert.Equal(seats, Seats(log));
		Assert.Equal(10, Object.FindObjectsOfType<Transform>().Count(t => t.name == "kid"));
	}
}
