using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

/// <summary>A fish; its kinds are its children, one picked at random when it is spawned. Each kind holds a
/// letters ObjectSequence and, one level down, a collider tagged "Fish" (the hook finds the fish as the
/// collider's parent's parent).</summary>
public class Fish : ObjectSequence
{
	/// <summary>Where the fish sits on the hook, per kind, when it swims right / left.</summary>
	public Vector3[] rightFishHookPositions;
	public Vector3[] leftFishHookPositions;

	public event UnityAction OnFishKill;

	/// <summary>The letters of the current kind; letter 0 is the one to fish.</summary>
	public ObjectSequence LetterSequence
	{
		get
		{
			GameObject kind = CurrentChild;
			ObjectSequence[] found = kind != null ? kind.GetComponentsInChildren<ObjectSequence>(true) : new ObjectSequence[0];
			return found.Length > 0 ? found[0] : null;
		}
	}

	void Awake()
	{
		setRandomCurrentChildIndex();
	}

	/// <summary>Sets localScale.x to the sign of direction (1 or -1).</summary>
	public void Flip(int direction)
	{
		Vector3 s = transform.localScale;
		s.x = direction < 0 ? -1 : 1;
		transform.localScale = s;
	}

	public float getScale()
	{
		return transform.localScale.x;
	}

	/// <summary>Swims to the point, then is gone.</summary>
	public void MoveToDirection(Vector3 to, float duration, Ease ease)
	{
		transform.DOMove(to, duration).SetEase(ease).OnComplete(() => Destroy(gameObject));
	}

	void OnDestroy()
	{
		OnFishKill?.Invoke();
	}
}
