using UnityEngine;

namespace Scripts.Interface
{
	/// <summary>Base of every game's main script: the game ends once, through die().</summary>
	public class MainGameScript : MonoBehaviour
	{
		public bool gameIsDead;

		/// <summary>Ends the game: 1 = won, 0 = lost. Only the first call counts.</summary>
		public void die(int result)
		{
			if (gameIsDead)
				return;
			gameIsDead = true;
			Debug.Log("GAME RESULT: " + (result == 1 ? "won" : "lost"));
		}
	}
}
