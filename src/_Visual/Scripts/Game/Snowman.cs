using UnityEngine;
using UnityEngine.Events;

/// <summary>A snowman the player activates; the game reads which one completed its action.</summary>
public abstract class Snowman : MonoBehaviour
{
	public bool interactable = true;
	public bool inTransition;

	public abstract void Activate();

	public abstract event UnityAction<Snowman> OnActionComplete;
}
