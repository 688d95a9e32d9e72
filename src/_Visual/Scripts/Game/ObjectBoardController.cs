/*
 * Slides a board in and out vertically: Awake parks it at START_Y, Start tweens it to SCREEN_Y and
 * then raises Ready, and DoBackward returns it to START_Y. GroupDefinition only holds an int
 * array.
 */
using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class GroupDefinition {

	public int[] group;

}
public class ObjectBoardController : ObjectSequence
{

	public Ease moveType = Ease.Linear;
	public float moveDuration;
	public float SCREEN_Y;
	public float START_Y;

	public event UnityAction OnDone;
	public event UnityAction Ready;



	// Use this for initialization
	public void Awake()
	{
		transform.position = new Vector3(0, START_Y);
	}

	public void Start()
	{
		transform.DOMoveY(SCREEN_Y, moveDuration).SetEase(moveType).OnComplete(() =>
		{

			if (Ready != null) Ready();

		});

	}

	public void DoBackward()
	{
		transform.DOMoveY(START_Y, moveDuration).SetEase(moveType).OnComplete(() =>
		{
			// OnDone fires before the board is destroyed.
			if (OnDone != null)
				OnDone();

			Destroy(gameObject);
		});
	}

}
