/*
 * Plays the elements game by clicking the half of the screen that matches the falling element's
 * set. One test sorts three elements and expects a win. The other checks that relisten repeats the
 * word and is no answer, and that two wrong clicks on one element cost one life.
 */
using System.Linq;
using EduUtils.Visual;
using Xunit;

public class ElementsTests
{
	// The falling element shows its set: 0 = blue (left half), 1 = yellow (right half).
	static ObjectSequence Element() => Host.Find("element(Clone)")?.GetComponent<ObjectSequence>();
	/// <summary>
	/// Set 0 answered right clicks x = -4, set 1 clicks x = 4; right = false swaps the sides.
	/// </summary>
	static void ClickSide(int side, bool right = true) => Host.Click((side == 0) == right ? -4 : 4, 2);

	[Fact]
	public void SendingEachElementToItsSideWins()
	{
		var log = Play.Start("elements");
		ObjectSequence last = null;
		for (int i = 0; i < 3; i++)
		{
			ObjectSequence e = null;
			// It waits for a clone other than the previous one, so each round answers a new
			// element.
			Assert.True(Play.Until(() => (e = Element()) != null && e != last));
			ClickSide(e.CurrentChildIndex);
			last = e;
		}
		Assert.True(Play.Until(() => Host.Ended));
		Assert.Equal(3, log.Count(l => l == "Good!"));
		Assert.Contains("END GAME GOOD!", log);
	}

	[Fact]
	public void WrongSideCostsOneLifePerElementAndRelistenIsNoSide()
	{
		var log = Play.Start("elements");
		Assert.True(Play.Until(() => Element() != null));
		// The word is the name of the child shown by the element's current child's sequence.
		string word = Element().CurrentChild.GetComponent<ObjectSequence>().CurrentChild.name;
		Host.Wait(1);
		Host.Click("relistenButton");
		Assert.Equal(2, log.Count(l => l == "sound: " + word));
		Assert.DoesNotContain("sound: clap", log);
		ClickSide(Element().CurrentChildIndex, false);
		ClickSide(Element().CurrentChildIndex, false);
		// Two wrong clicks on one element give only one bad sound.
		Assert.Equal(1, log.Count(l => l == "sound: bad"));
		Assert.Equal(2, Play.Lives());
		Host.Wait(1);
		ClickSide(Element().CurrentChildIndex);
		Assert.True(Play.Until(() => log.Contains("Good!")));
	}
}
