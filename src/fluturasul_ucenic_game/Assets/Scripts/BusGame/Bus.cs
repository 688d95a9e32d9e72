using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

/// <summary>The bus: drives along x, shows how many kids it carries with busNumberSequence (child n = n kids).</summary>
public class Bus : MonoBehaviour
{
	public enum BusState
	{
		STAND,
		MOVING
	}

	public BusState busState = BusState.STAND;
	public ObjectSequence busNumberSequence;
	/// <summary>Driving speed, units per second.</summary>
	public float speed = 6f;

	Vector3 startPosition;

	public event UnityAction<float, bool> OnPointReached;

	public int kidsCount
	{
		get { return busNumberSequence.CurrentChildIndex; }
	}

	void Awake()
	{
		startPosition = transform.position;
	}

	public void SetNumber(int number)
	{
		busNumberSequence.setCurrentChildIndex(number);
	}

	/// <summary>Drives to x, then raises OnPointReached(x, reload).</summary>
	public void MoveBus(float x, bool reload)
	{
		busState = BusState.MOVING;
		transform.DOKill();
		float time = Mathf.Max(0.1f, Mathf.Abs(x - transform.position.x) / speed);
		transform.DOMoveX(x, time).SetEase(Ease.Linear).OnComplete(() => OnPointReached?.Invoke(x, reload));
	}

	/// <summary>Back at the start, empty, standing.</summary>
	public void ResetBus()
	{
		transform.DOKill();
		transform.position = startPosition;
		SetNumber(0);
		busState = BusState.STAND;
	}
}
