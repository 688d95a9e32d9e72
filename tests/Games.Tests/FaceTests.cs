/*
 * Plays the face puzzle by clicking the piece whose face number matches the main face's visible
 * parts. FaceOf reads that number through the piece's current saved ObjectSequence. One test wins
 * two rounds, the other clicks every wrong piece twice until the game is lost.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

public class FaceTests
{
	static int FaceOf(FacePiece p) => p.face.GetCurrentSavedComponent<ObjectSequence>().CurrentChildIndex;
	static FacePuzzleGame Game() => Object.FindObjectsOfType<FacePuzzleGame>().Single();
	// The face the main face shows (on its parts that are no question mark).
	static int MainFace() => FaceOf(Game().mainFace.First(p => !p.isQuestion));
	static void ClickOn(FacePiece p) => Host.Click(p.transform.position.x, p.transform.position.y);

	[Fact]
	public void PickingTheMissingPartOfTheShownFaceInTwoRoundsWins()
	{
		var log = Play.Start("face");
		foreach (float wait in new[] { 3f, 5f })
		{
			Host.Wait(wait);
			// Single asserts that exactly one piece matches the shown face.
			ClickOn(Game().pieces.Single(p => FaceOf(p) == MainFace()));
		}
		Assert.True(Play.Until(() => Host.Ended));
		Assert.Equal(2, log.Count(l => l == "sound: good"));
		Assert.Contains("end game good", log);
		Assert.Contains("GAME RESULT: won", log);
	}

	[Fact]
	public void EachWrongPieceCostsALifeOnceUntilTheGameIsLost()
	{
		var log = Play.Start("face");
		Host.Wait(3);
		FacePiece[] wrong = Game().pieces.Where(p => FaceOf(p) != MainFace()).ToArray();
		// Each wrong piece is clicked twice, yet only two bad sounds follow, so repeat clicks cost
		// nothing.
		foreach (FacePiece p in wrong.Concat(wrong)) ClickOn(p);
		Assert.Equal(2, log.Count(l => l == "sound: bad"));
		Assert.Contains("END GAME BAD!", log);
		Assert.Contains("GAME RESULT: lost", log);
	}
}
